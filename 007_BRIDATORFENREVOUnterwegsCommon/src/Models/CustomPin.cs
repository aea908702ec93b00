using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using Xamarin.Forms.Maps;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    /// <summary>
    /// A map pin with its own icon and the item it stands for.
    /// </summary>
    public class CustomPin : Pin, ILocationHolder
    {
        /// <summary>
        /// The pin image (PNG bytes).
        /// </summary>
        public byte[] Icon { get; set; }

        /// <summary>
        /// The item the pin stands for.
        /// </summary>
        public object Model { get; set; }

        /// <summary>
        /// Pins with a higher priority are drawn above the others.
        /// </summary>
        public int Priority { get; set; }

        /// <inheritdoc />
        public double Latitude => Position.Latitude;

        /// <inheritdoc />
        public double Longitude => Position.Longitude;
    }
}
