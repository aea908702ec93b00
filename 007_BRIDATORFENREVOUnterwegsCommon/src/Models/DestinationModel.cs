using System;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    /// <summary>
    /// A destination of the user: an address or a junction. Stored as DestinationEntity, synced as
    /// the CiVi Destination.
    /// </summary>
    public class DestinationModel : IIconInformation
    {
        public string Address { get; set; }

        public Color Color { get; set; }

        public long DatabaseId { get; set; }

        public string ExternalId { get; set; }

        public string IconColor { get; set; }

        public string Id { get; set; }

        public string ImageSource { get; set; }

        public bool IsCurrentUserLocation { get; set; }

        public bool IsRemoved { get; set; }

        public bool IsUsedInRoute { get; set; }

        public JunctionModel Junction { get; set; }

        public LocationCoordinates LocationCoordinates { get; set; }

        public string LocationId { get; set; }

        public string Name { get; set; }

        public DestinationType Type { get; set; }

        public DateTime UsageTimestamp { get; set; }
    }
}
