/*
 * Copies an emergency notice from the app model into the UI model field by field, returning null
 * for null input; the Uri reference is shared, not rebuilt.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Extensions
{
    public static class EmergencyInfoModelExtension
    {
        public static EmergencyInfoUiModel Convert(this EmergencyInfoModel item)
        {
            if (item == null)
            {
                return null;
            }
            return new EmergencyInfoUiModel
            {
                Text = item.Text,
                Title = item.Title,
                Type = item.Type,
                Uri = item.Uri
            };
        }
    }
}
