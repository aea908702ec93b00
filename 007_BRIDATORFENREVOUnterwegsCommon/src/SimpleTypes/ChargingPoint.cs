/*
 * Value type describing one charging point's connector, capacity and authentication mode; its only
 * computed member combines the point-of-interest id and source into a price lookup link.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes
{
    public struct ChargingPoint
    {
        public string AuthenticationMode { get; set; }

        public double CapacityKwh { get; set; }

        public string ConnectorType { get; set; }

        public string PoiId { get; set; }

        public string PoiSource { get; set; }

        public string PriceLink
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(PoiId) && !string.IsNullOrWhiteSpace(PoiSource))
                {
                    return $"https://www.chargeprice.app/?poi_id={PoiId}&poi_source={PoiSource}";
                }

                // Reached when PoiId or PoiSource is null, empty or whitespace, so callers must
                // handle a missing link.
                return null;
            }
        }
    }
}
