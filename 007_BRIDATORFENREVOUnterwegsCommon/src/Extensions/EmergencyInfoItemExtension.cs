using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.EmergencyInfo.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Extensions
{
    /// <summary>
    /// Converts an emergency notice from the server shape to the app model and turns bridator URL string
    /// into a Uri.
    /// </summary>
    public static class EmergencyInfoItemExtension
    {
        /// <summary>
        /// Returns null for null input. How an unusable URL is handled depends on
        /// CommonHelper.ConvertToUri.
        /// </summary>
        public static EmergencyInfoModel Convert(this EmergencyInfoItem item)
        {
            if (item == null)
            {
                return null;
            }
            return new EmergencyInfoModel
            {
                Text = item.Text,
                Title = item.Title,
                Type = item.Type,
                Uri = CommonHelper.ConvertToUri(item.Url)
            };
        }
    }
}
