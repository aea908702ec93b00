/*
 * View model for the menu tab. It exposes string-parameterized commands, and each one routes a
 * page name to one of four actions: selecting a tab, pushing a page, launching a native library or
 * opening an external URL. Each of these routes except the library launch records an analytics
 * event before it acts. On each appearance it loads the app version and the notification id if
 * they are not yet set, and it recomputes whether the push id is shown. When Prism's IActiveAware
 * flag changes, it prepares the page and raises IsActiveChanged, and it tracks the tab only when
 * the tab becomes active.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.ViewModels
{
    using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
    using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
    using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
    using System;
    using System.ComponentModel;
    using System.Threading.Tasks;

    using Prism;
    using Prism.Commands;
    using Prism.Events;
    using Prism.Navigation;
    using Prism.Services;

    using Xamarin.CommunityToolkit.Helpers;
    using Xamarin.Essentials;
    using Xamarin.Essentials.Interfaces;
    using Xamarin.Forms;

    [Description("Menu page")]
    public class MenuPageViewModel : ViewModelBase, IActiveAware
    {
        private readonly IAppInfoProvider _appInfoProvider;
        private readonly IDeviceSettingsManager _deviceSettingsManager;
        /// <summary>
        /// Resolves the localized link for the first browser target, so the URL follows the current
        /// culture.
        /// </summary>
        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly IVaoLibraryLauncher _vaoLibraryLauncher;

        private string appVersionString;
        private bool isActive;
        private bool isPushNotificationIdVisible;
        private string notificationIdString;

        private DelegateCommand<string> copyToClipboardCommand;
        private DelegateCommand<string> navigateToPageCommand;
        private DelegateCommand<string> navigateToTabCommand;
        private DelegateCommand<string> openBrowserCommand;

        public MenuPageViewModel(
            ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            IThemeService themeService,
            IAccessibilityService accessibilityService,
            ISettings settings,
            LocalizationResourceManager localizationResourceManager,
            IAppInfoProvider appInfoProvider,
            IDeviceSettingsManager deviceSettingsManager,
            IVaoLibraryLauncher vaoLibraryLauncher,
            IBrowserProxy browserProxy,
            IPageDialogService pageDialogService,
            IClipboard clipboard)
                : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService, settings, browserProxy, pageDialogService)
        {
            this._localizationResourceManager = localizationResourceManager;
            this._appInfoProvider = appInfoProvider;
            this._deviceSettingsManager = deviceSettingsManager;
            this._vaoLibraryLauncher = vaoLibraryLauncher;

            // The clipboard service is only captured by this lambda, never stored in a field. The
            // command takes an Action, so the async lambda runs fire-and-forget and Execute
            // returns before the copy finishes.
            this.CopyToClipboardCommand = new DelegateCommand<string>(async text => await this.ExecuteCopyToClipboard(clipboard, text));
            this.NavigateToTabCommand = new DelegateCommand<string>(async pageName =>
            {
                INavigationParameters parameters = null;
                // Three traffic sub-view names are not tabs themselves. For example,
                // "WaitingTimeView" becomes tab "TrafficMessages" with
                // TrafficPageNavigationParameter = "WaitingTimeView", so that tab can pick the
                // sub-view. Any other name is used directly as the tab name with null parameters.
                if (pageName == "ConstrictionSitesNavigationView" || pageName == "TrafficNavigationView" || pageName == "WaitingTimeView")
                {
                    parameters = new NavigationParameters { { "TrafficPageNavigationParameter", pageName } };
                    pageName = "TrafficMessages";
                }

                await this.NavigateFromMenuToTabAsync(pageName, parameters);
            });
            this.NavigateToPageCommand = new DelegateCommand<string>(async pageName =>
            {
                // On every platform except iOS, the route planner is reached by launching the
                // library instead of navigating. That path skips NavigateFromMenuAsync, so no
                // analytics event is recorded for it.
                if (pageName == "RoutePlannerPage" && DeviceInfo.Platform != DevicePlatform.iOS)
                {
                    this._vaoLibraryLauncher.LaunchVaoLibrary();
                }
                else
                {
                    await this.NavigateFromMenuAsync(pageName);
                }
            });
            this.OpenBrowserCommand = new DelegateCommand<string>(async pageName =>
            {
                // Only two names map to a URL. The first URL comes from localized resources and
                // the second is fixed. Any other name just logs an error, so nothing opens and
                // nothing is tracked.
                switch (pageName)
                {
                    case "GoMaut":
                        // The analytics label is the translation key, not the incoming page name.
                        await this.OpenBrowserAsync(TranslationKeys.GoMautPortal, this._localizationResourceManager.GetValue(TranslationKeys.GoMautPortalLink));
                        break;
                    case "Mautkalkulator":
                        await this.OpenBrowserAsync(TranslationKeys.MautCalculator, "https://mautkalkulator.fenrevo.at/mautkalkulator/");
                        break;
                    default:
                        this._log.Error($"There is no known redirection for page with name {pageName}");
                        break;
                }
            });
        }

        /// <summary>
        /// Raised from OnPropertyChanged rather than from the IsActive setter, after the base
        /// notification and PreparePage.
        /// </summary>
        public event EventHandler IsActiveChanged;

        public string AppVersionString
        {
            get => this.appVersionString;
            set
            {
                if (string.Equals(this.appVersionString, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.appVersionString = value;
                this.OnPropertyChanged();
            }
        }

        public DelegateCommand<string> CopyToClipboardCommand
        {
            get => this.copyToClipboardCommand;
            set
            {
                if (Equals(this.CopyToClipboardCommand, value))
                {
                    return;
                }

                this.copyToClipboardCommand = value;
                this.OnPropertyChanged();
            }
        }

        public DelegateCommand<string> OpenBrowserCommand
        {
            get => this.openBrowserCommand;
            set
            {
                if (Equals(this.OpenBrowserCommand, value))
                {
                    return;
                }

                this.openBrowserCommand = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// The equality guard means setting the same value raises nothing, so IsActiveChanged fires
        /// only on a real change.
        /// </summary>
        public bool IsActive
        {
            get => this.isActive;
            set
            {
                if (this.isActive == value)
                {
                    return;
                }

                this.isActive = value;
                this.OnPropertyChanged();
            }
        }

        public bool IsPushNotificationIdVisible
        {
            get => this.isPushNotificationIdVisible;
            set
            {
                if (this.isPushNotificationIdVisible == value)
                {
                    return;
                }

                this.isPushNotificationIdVisible = value;
                this.OnPropertyChanged();
            }
        }

        public DelegateCommand<string> NavigateToPageCommand
        {
            get => this.navigateToPageCommand;
            set
            {
                if (Equals(this.navigateToPageCommand, value))
                {
                    return;
                }

                this.navigateToPageCommand = value;
                this.OnPropertyChanged();
            }
        }

        public DelegateCommand<string> NavigateToTabCommand
        {
            get => this.navigateToTabCommand;
            set
            {
                if (Equals(this.navigateToTabCommand, value))
                {
                    return;
                }

                this.navigateToTabCommand = value;
                this.OnPropertyChanged();
            }
        }

        public string NotificationIdString
        {
            get => this.notificationIdString;
            set
            {
                if (string.Equals(this.notificationIdString, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.notificationIdString = value;
                this.OnPropertyChanged();
            }
        }

        public override bool PageIsTab => true;

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Fetched only while null, so a stored value is kept for the view model's lifetime. If
            // the provider returns null, it is asked again on the next appearance.
            if (this.AppVersionString == null)
            {
                this.AppVersionString = this._appInfoProvider.GetCurrentAppVersion();
            }

            if (this.NotificationIdString == null)
            {
                this.NotificationIdString = this._appInfoProvider.GetCurrentNotificationId();
            }

            // Recomputed on every appearance so a change to the app setting or the device
            // permission is picked up. Both must be true for the id to show.
            this.IsPushNotificationIdVisible = this._settings.Global().AllowPushNotifications && this._deviceSettingsManager.PushNotificationPermissionGranted();
        }

        public override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Every property change passes through here, but only IsActive triggers extra work.
            // PreparePage and the event run on both activation and deactivation.
            if (propertyName == "IsActive")
            {
                this.PreparePage();
                this.IsActiveChanged?.Invoke(this, EventArgs.Empty);
                if (this.IsActive)
                {
                    this.TrackTabAppearing("Menu");
                }
            }
        }

        private async Task NavigateFromMenuAsync(string pageName, INavigationParameters parameters = null)
        {
            this._matomoAnalytics.TrackEvent(MatomoCategory.Navigation, MatomoAction.MenuItemClicked, $"Menu: {pageName}");

            // The Home tab is selected first and then the page is navigated to, so this page is
            // not opened from the menu tab itself.
            if (pageName == "RouteNotificationSettings")
            {
                await this.NavigationService.SelectTabAsync("Home");
            }

            await this.NavigationService.NavigateAsync(pageName, parameters);
        }

        private async Task NavigateFromMenuToTabAsync(string pageName, INavigationParameters parameters = null)
        {
            // pageName here is already remapped, so the three traffic sub-views are all logged as
            // "Menu: TrafficMessages".
            this._matomoAnalytics.TrackEvent(MatomoCategory.Navigation, MatomoAction.MenuItemClicked, $"Menu: {pageName}");

            await this.NavigationService.SelectTabAsync(pageName, parameters);
        }

        private async Task OpenBrowserAsync(string menuItemName, string url)
        {
            this._matomoAnalytics.TrackEvent(MatomoCategory.Navigation, MatomoAction.MenuItemClicked, $"Menu: {menuItemName}");

            await this._browserProxy.OpenAsync(url);
        }
    }
}
