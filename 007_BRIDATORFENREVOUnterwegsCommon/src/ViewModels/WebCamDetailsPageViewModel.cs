/*
 * Supplies the view model for the webcam details page. It sets the page title from the localized
 * WebCams resource and exposes a SwitchDirectionOfView command that shows an information alert on
 * the application's main page. Its dependencies go to the shared base class, with null for the
 * last two slots. The localization manager is kept in a field for the title lookup.
 */
using System;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using System.ComponentModel;
using Prism.Regions;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;


namespace BRIDATOR.FENREVO.Unterwegs.Common.ViewModels
{
    /// <summary>
    /// Gives the page a readable label through System.ComponentModel metadata.
    /// </summary>
    [Description("Webcam details page")]
    public class WebCamDetailsPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Within this class it is used only for the title lookup in the constructor.
        /// </summary>
        private readonly LocalizationResourceManager _localizationResourceManager;
        private DelegateCommand _switchDirectionOfView;
        public WebCamDetailsPageViewModel(
            ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            LocalizationResourceManager localizationResourceManager,
            IRegionManager regionManager,
            IThemeService themeService,
            IAccessibilityService accessibilityService,
            ISettings settings = null) : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService, settings, null, null)
        {
            _localizationResourceManager = localizationResourceManager;
            // The title is resolved once at construction, so a later culture change does not
            // refresh it through this line.
            this.Title = this._localizationResourceManager.GetValue(TranslationKeys.WebCams);
            // DelegateCommand wraps the async lambda as a plain Action. Execute therefore returns
            // once the alert has started, without waiting for the user to dismiss it.
            this.SwitchDirectionOfView = new DelegateCommand(async () =>
            {
                // Runs against the application's current main page, so Application.Current and bridator
                // MainPage must be set when the command executes.
                await Application.Current.MainPage.DisplayAlert("Information", "switch direction", "OK");
            });
        }

        public DelegateCommand SwitchDirectionOfView
        {
            get { return this._switchDirectionOfView; }
            set
            {
                // Setting the same command instance again raises nothing. A new instance raises
                // PropertyChanged so that bound controls pick it up.
                if (object.Equals(this.SwitchDirectionOfView, value)) return;
                this._switchDirectionOfView = value;
                OnPropertyChanged();
            }
        }    
    }
}
