using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Extensions
{
    /// <summary>
    /// VInfoModel extionsions class
    /// </summary>
    public static class VInfoModelExtensions
    {
        /// <summary>
        /// Converts a VInfoModel model reaponsible for showing VInfos from ODO and RODIS
        /// </summary>
        public static VInfoUiModel Convert(this VInfoModel info)
        {
            // Null input gives null output. Priority is copied as is, so the int.MaxValue default
            // from the backend conversion carries through.
            if (info == null)
            {
                return null;
            }

            return new VInfoUiModel
            {
                Headline = info.Headline,
                Publisher = info.Publisher,
                Text = info.Text,
                Url = info.Url,
                Validrange = info.Validrange,
                Priority = info.Priority
            };
        }
    }
}
