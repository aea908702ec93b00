using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.SettingsModule.Views
{
    /// <summary>
    /// Base content page for every page that is in Settings
    /// </summary>
    public class BaseSettingsContentPage : BaseContentPage
    {
        /// <summary>
        /// Initialize a new instance of <see cref="BaseSettingsContentPage"/>
        /// </summary>
        public BaseSettingsContentPage()
        {
        }

        /// <summary>
        /// Used to set the UI
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Only iOS is padded; other platforms keep their existing Padding.
            if (Device.RuntimePlatform == Device.iOS)
            {
                // Reassigned on every appearance, so Padding always takes the current
                // SaveAreaInsets value, replacing any padding set on the page before.
                Padding = SaveAreaInsets;
            }

        }

    }
}
