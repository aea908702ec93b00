using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BRIDATOR.FENREVO.Unterwegs.Helpers;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Extensions
{
    /// <summary>
    /// Extensions which provides support to handle specific 
    /// item name labels used accross different layers of the app 
    /// </summary>
    [ContentProperty("Text")]
    public partial class ItemLabelExtension : IMarkupExtension
    {
        /// <summary>
        /// Provides values
        /// </summary>
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // An unset key yields an empty label without calling the helper.
            if (Text == null)
                return "";

            // Keys written as element content land in Text.
            return Helper.Common.GetItemLabel(Text);
        }
    }
}
