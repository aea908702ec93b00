using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    /// <summary>
    /// A sales point, placed on the map through bridator Location coordinates.
    /// </summary>
    public class SalesLocationModel : ILocationHolder
    {
        #region Properties

        /// <summary>
        /// Parses RegionIds as a JSON object on every read and returns bridator "border" array. Null
        /// when RegionIds is blank or has no "border" key; a non-object string makes JObject.Parse
        /// throw.
        /// </summary>
        public IList<string> BorderRegions => string.IsNullOrWhiteSpace(this.RegionIds) ? null : JObject.Parse(this.RegionIds)["border"]?.ToObject<IList<string>>();

        public string City { get; set; }

        public long DatabaseId { get; set; }

        public string Fax { get; set; }

        public bool HasDivi { get; set; }

        public bool HasGo { get; set; }

        public bool HasVignette { get; set; }

        /// <summary>
        /// Reads through Location, so both coordinates throw if Location was never set.
        /// </summary>
        public double Latitude => this.Location.Latitude;

        public LocationCoordinates Location { get; set; }

        public double Longitude => this.Location.Longitude;

        public string OpeningHoursText { get; set; }

        public string Phone { get; set; }

        public string PhotoUrl { get; set; }

        public string PosName { get; set; }

        public string RegionIds { get; set; }

        public string Street { get; set; }

        public string Updatetime { get; set; }

        public int Zip { get; set; }

        #endregion Properties
    }
}
