using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Extensions
{
    /// <summary>
    /// VInfoModel extionsions class
    /// </summary>
    public static class VInfoExtensions
    {
        /// <summary>
        /// Converts a Odo VInfo module reaponsible for showing VInfos from ODO
        /// </summary>
        public static VInfoModel Convert(this VInfo info)
        {
            // Null input gives null output, so callers must handle a null model.
            if (info == null)
            {
                return null;
            }

            // A missing priority becomes int.MaxValue, which places unprioritised items last when
            // sorted ascending.
            return new VInfoModel
            {
                Headline = info.Headline,
                Publisher = info.Publisher,
                Text = info.Text,
                Url = info.Url,
                Validrange = info.Validrange,
                Priority = info.Priority ?? int.MaxValue
            };
        }
    }
}
