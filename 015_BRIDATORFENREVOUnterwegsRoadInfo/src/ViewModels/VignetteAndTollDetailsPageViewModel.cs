/*
 * Builds the commands that a vignette and toll details page binds to. Most of them open a
 * localized web link in the browser. Both buy commands call OpenFenrevoShopAsync from the base
 * class. One command navigates inside the app to the sales locations page with a filter already
 * applied. All commands are created once in the constructor and exposed through properties that
 * raise change notifications.
 */
using System.ComponentModel;
using System.Windows.Input;
using BRIDATOR.FENREVO.CommonLibraries;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.RoadInformationModule.ViewModels
{
    [Description("Vignette and toll details page")]
    public class VignetteAndTollDetailsPageViewModel : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// These are the backing fields for the command properties below. The constructor fills
        /// every one of them through the property setters.
        /// </summary>
        private ICommand linkBuyTollCardCommand;
        private ICommand linkBuyVignetteCommand;
        private ICommand linkGoBoxDistributionCommand;
        private ICommand linkGoDirectCommand;
        private ICommand linkGoMautPortalCommand;
        private ICommand linkPayGoMautCommand;
        private ICommand linkSectionTollCommand;
        private ICommand linkVignetteObligationCommand;
        #endregion

        #region Constructor
        /// <summary>
        /// The localization manager is not passed to the base class. It is only captured by the
        /// command lambdas, together with the browser and navigation proxies, so those objects live
        /// as long as the commands do.
        /// </summary>
        public VignetteAndTollDetailsPageViewModel(
            ILoggerProxy log,
            INavigationServiceProxy navigationService, 
            IMatomoAnalyticsDecorator matomoAnalytics,
            LocalizationResourceManager localizationResourceManager,
            IBrowserProxy browserProxy,
            IEventAggregator eventAggregator,
            IAccessibilityService accessibilityService,
            IThemeService themeService,
            IPageDialogService pageDialogService)
            : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService, null, browserProxy, pageDialogService)
        {
            // The link text is looked up when the command runs, not when it is built. A language
            // change after construction is therefore reflected in the URL that opens.
            LinkGoDirectCommand = new DelegateCommand(async () => await browserProxy.OpenAsync(localizationResourceManager.GetValue(TranslationKeys.GoDirectLink)));
            LinkGoMautPortalCommand = new DelegateCommand(async () => await browserProxy.OpenAsync(localizationResourceManager.GetValue(TranslationKeys.GoMautLink)));

            // Buying a toll card and buying a vignette both open the same shop page through
            // OpenFenrevoShopAsync.
            LinkBuyTollCardCommand = new DelegateCommand(async () => await OpenFenrevoShopAsync());
            // This follows the same pattern as the other link commands: a translation key is
            // resolved to a URL at run time and opened through the browser proxy.
            LinkSectionTollCommand = new DelegateCommand(async () => await browserProxy.OpenAsync(localizationResourceManager.GetValue(TranslationKeys.SectionTollLink)));

            // This holds the same shop action as LinkBuyTollCardCommand in a separate instance, so
            // either property can be replaced without affecting the other.
            LinkBuyVignetteCommand = new DelegateCommand(async () => await OpenFenrevoShopAsync());
            LinkVignetteObligationCommand = new DelegateCommand(async () => await browserProxy.OpenAsync(localizationResourceManager.GetValue(TranslationKeys.VignetteObligationLink)));
            LinkPayGoMautCommand = new DelegateCommand(async () => await browserProxy.OpenAsync(localizationResourceManager.GetValue(TranslationKeys.FenrevoPayGoMautLink)));
            // Unlike the other commands, this one stays in the app and opens the sales locations
            // page instead of a browser.
            LinkGoBoxDistributionCommand = new DelegateCommand(async () =>
            {
                // The list carries one translation key, not a translated label. The receiving page
                // gets the raw key as its filter.
                System.Collections.Generic.List<string> PreAppliedFilter = new System.Collections.Generic.List<string> { TranslationKeys.SalesLocationFilterGo };
                // The parameter key comes from nameof, so it is the string "PreAppliedFilter".
                // Renaming the local variable would change the key the target page receives.
                NavigationParameters parameters = new NavigationParameters
                    {
                        { nameof(PreAppliedFilter), PreAppliedFilter }
                };
                // The target is named by a string, so it must match the name under which that page
                // is registered for navigation.
                await navigationService.NavigateAsync("SalesLocationsStartPage", parameters);
            });
        }
        #endregion

        #region Properties
        /// <summary>
        /// Each setter returns early when the new command equals the current one. Bindings are
        /// therefore notified only on a real change.
        /// </summary>
        public ICommand LinkGoDirectCommand { get => linkGoDirectCommand; set { if (Equals(linkGoDirectCommand, value)) return; linkGoDirectCommand = value; OnPropertyChanged(); } }
        public ICommand LinkGoMautPortalCommand { get => linkGoMautPortalCommand; set { if (Equals(linkGoMautPortalCommand, value)) return; linkGoMautPortalCommand = value; OnPropertyChanged(); } }       
        public ICommand LinkSectionTollCommand { get => linkSectionTollCommand; set { if (Equals(linkSectionTollCommand, value)) return; linkSectionTollCommand = value; OnPropertyChanged(); } }
        public ICommand LinkBuyTollCardCommand { get => linkBuyTollCardCommand; set { if (Equals(linkBuyTollCardCommand, value)) return; linkBuyTollCardCommand = value; OnPropertyChanged(); } }
        public ICommand LinkBuyVignetteCommand { get => linkBuyVignetteCommand; set { if (Equals(linkBuyVignetteCommand, value)) return; linkBuyVignetteCommand = value; OnPropertyChanged(); } }
        public ICommand LinkVignetteObligationCommand { get => linkVignetteObligationCommand; set { if (Equals(linkVignetteObligationCommand, value)) return; linkVignetteObligationCommand = value; OnPropertyChanged(); } }
        public ICommand LinkPayGoMautCommand { get => linkPayGoMautCommand; set { if (Equals(linkPayGoMautCommand, value)) return; linkPayGoMautCommand = value; OnPropertyChanged(); } }
        /// <summary>
        /// Like the other command properties, this is set only by the constructor within this
        /// class.
        /// </summary>
        public ICommand LinkGoBoxDistributionCommand { get => linkGoBoxDistributionCommand; set { if (Equals(linkGoBoxDistributionCommand, value)) return; linkGoBoxDistributionCommand = value; OnPropertyChanged(); } }      
        #endregion
    }
}
