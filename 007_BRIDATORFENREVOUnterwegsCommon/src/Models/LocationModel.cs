namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    /// <summary>
    /// A place with coordinates and, where known, an address.
    /// </summary>
    public class LocationModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LocationModel"/> class.
        /// </summary>
        public LocationModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LocationModel"/> class.
        /// </summary>
        public LocationModel(string address, double latitude, double longitude, string locationId)
        {
            Address = address;
            Latitude = latitude;
            Longitude = longitude;
            LocationId = locationId;
        }

        public string Address { get; set; }

        /// <summary>
        /// True when the place was defined by the user in the settings, not measured by the device.
        /// </summary>
        public bool IsFromSettings { get; set; }

        /// <summary>
        /// True when the place is the device's current position.
        /// </summary>
        public bool IsUserLocation { get; set; }

        /// <summary>
        /// True when the place has coordinates (0/0 counts as none).
        /// </summary>
        public bool IsValid => Latitude != 0 || Longitude != 0;

        /// <summary>
        /// True when the place has coordinates and an address.
        /// </summary>
        public bool IsValidWithAddress => IsValid && !string.IsNullOrWhiteSpace(Address);

        public double Latitude { get; set; }

        public string LocationId { get; set; }

        public double Longitude { get; set; }
    }
}
