/*
 * Pairs a latitude and a longitude as doubles in one value type.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes
{
    public struct LocationCoordinates
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
