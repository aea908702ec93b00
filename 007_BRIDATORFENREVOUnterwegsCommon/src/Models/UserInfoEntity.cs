/*
 * Stores per-device user state as a database entity: the current address and nullable coordinates,
 * the device and registration ids, the map type as an int and the POI filters as raw bytes.
 */
using System;
using BRIDATOR.FENREVO.CommonLibraries.Database.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    public class UserInfoEntity : BaseEntity
    {
        #region Properties

        public string CurrentAddress { get; set; }

        public double? CurrentLatitude { get; set; }

        public string CurrentLocationId { get; set; }

        public double? CurrentLongitude { get; set; }

        public string DeviceId { get; set; }

        public int MapType { get; set; }

        public Byte[] POIFilters { get; set; }

        public string RegistrationId { get; set; }

        #endregion Properties
    }
}
