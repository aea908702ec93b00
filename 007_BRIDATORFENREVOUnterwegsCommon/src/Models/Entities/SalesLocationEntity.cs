/*
 * Holds a point of sale with address, contact details, opening text, coordinates and three product
 * flags. Zip is stored as an int and Updatetime as text, and RegionIds keeps region ids in one
 * string.
 */
using BRIDATOR.FENREVO.CommonLibraries.Database.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities
{
    public class SalesLocationEntity : BaseEntity
    {
        public string City { get; set; }

        public string Fax { get; set; }

        public bool HasDivi { get; set; }

        public bool HasGo { get; set; }

        public bool HasVignette { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public string OpeningHoursText { get; set; }

        public string Phone { get; set; }

        public string PhotoUrl { get; set; }

        public string PosName { get; set; }

        public string RegionIds { get; set; }

        public string Street { get; set; }

        public string Updatetime { get; set; }

        public int Zip { get; set; }
    }
}
