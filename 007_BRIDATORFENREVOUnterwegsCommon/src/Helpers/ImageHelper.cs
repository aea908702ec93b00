using System;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Helpers
{
    /// <summary>
    /// Finds the images embedded in Common.
    /// </summary>
    public static class ImageHelper
    {
        private static readonly Assembly _assembly = typeof(ImageHelper).Assembly;
        private static readonly string[] _resourceNames = _assembly.GetManifestResourceNames();

        /// <summary>
        /// The full name of the embedded image, given by its full or short name (e.g.
        /// "RestAreaRs.svg"); null when there is none.
        /// </summary>
        public static string GetResource(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return null;
            }

            return _resourceNames.FirstOrDefault(r => r.Equals(name, StringComparison.OrdinalIgnoreCase))
                ?? _resourceNames.FirstOrDefault(r => r.EndsWith("." + name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The traffic sign of the message type, e.g. "TrafficJam" → TrafficSigns.SignTrafficJam.svg;
        /// null when there is none.
        /// </summary>
        public static string GetMappedImage(string messageType)
        {
            if (string.IsNullOrWhiteSpace(messageType))
            {
                return null;
            }

            return GetResource($"TrafficSigns.{messageType}.svg") ?? GetResource($"TrafficSigns.Sign{messageType}.svg");
        }

        /// <summary>
        /// The flag of the country code, e.g. "AT" → Flags.at.svg; null when there is none.
        /// </summary>
        public static string GetFromCountryCode(string countryCode)
        {
            return string.IsNullOrWhiteSpace(countryCode) ? null : GetResource($"Flags.{countryCode.ToLowerInvariant()}.svg");
        }

        /// <summary>
        /// The sign image of the road code; null when there is none.
        /// </summary>
        public static string GetFromRoadCode(string roadCode)
        {
            return string.IsNullOrWhiteSpace(roadCode) ? null : GetResource($"{roadCode}.svg");
        }

        /// <summary>
        /// An image source of a platform file.
        /// </summary>
        public static ImageSource ImageSourceFromFile(string file)
        {
            return string.IsNullOrWhiteSpace(file) ? null : ImageSource.FromFile(file);
        }

        /// <summary>
        /// An image source of the embedded image with this full name.
        /// </summary>
        public static ImageSource AsImageSource(this string resourceName)
        {
            return ImageSource.FromResource(resourceName, _assembly);
        }
    }
}
