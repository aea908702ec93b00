/*
 * Wires the Common module into a Prism app backed by DryIoc. RegisterTypes registers settings, IO,
 * Serilog logging, Matomo analytics, backend services, database services, managers, localization
 * and navigation pages. It also builds two Stateless machines, "Main" and "CloseByMap", and hands
 * them to the application state manager. Several steps resolve services while registration is
 * still running, so RegisterTypes must keep its call order. OnInitialized then starts the
 * splash-screen performance metric, applies the stored language and switches on the high-contrast
 * theme when onboarding asked for it.
 */
using Acr.UserDialogs;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.CommonLibraries.Matomo;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using DryIoc;
using Prism.DryIoc;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Serilog;
using Stateless;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials.Interfaces;
using Plugin.Media.Abstractions;
using IContainer = DryIoc.IContainer;
using ISettings = BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.ISettings;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.LocationService;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Manager;
using BRIDATOR.FENREVO.CommonLibraries.Database.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.BackendServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.PushNotificaitons;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odin;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.EmergencyInfo.Adapter;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis;
using BRIDATOR.FENREVO.CommonLibraries.ApiClient;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.CiVi;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Adapter;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.PushNotifications;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Service;
using LoggerProxy = BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Proxy.LoggerProxy;

namespace BRIDATOR.FENREVO.Unterwegs.Common
{
    public partial class CommonModule : IModule
    {
        /// <summary>
        /// Time of day, as a span since midnight, that OnInitialized subtracts from the current
        /// local time of day. If it is never set it stays TimeSpan.Zero, and the offset then equals
        /// the whole local time of day.
        /// </summary>
        public static TimeSpan ApplicationInitializationOffsetTimeStamp { get; set; }

        /// <summary>
        /// Registers Common's services in the order their registrations depend on each other.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Settings come first because RegisterLogging, RegisterMatomoAnalytic and
            // RegisterServices each resolve ISettings during registration.
            RegisterSettings(containerRegistry);
            RegisterIo(containerRegistry);
            RegisterLogging(containerRegistry);
            RegisterOtherClasses(containerRegistry);
            // Must precede RegisterMatomoAnalytic, which resolves IMatomoStorage straight away to
            // build the analytics instance.
            containerRegistry.RegisterInstance<IMatomoStorage>(new MatomoMemoryStorage());
            RegisterMatomoAnalytic(containerRegistry);
            RegisterServices(containerRegistry);
            RegisterVersionTracking(containerRegistry);
            // Subscribes to culture changes before OnInitialized sets the language, so the
            // resource culture follows the first change.
            RegisterLocalization();

            // Registers the same static manager instance that RegisterLocalization configured, so
            // injected consumers share its culture.
            containerRegistry.RegisterInstance(LocalizationResourceManager.Current);
            containerRegistry.RegisterSingleton<IPermissions, Xamarin.Essentials.Implementation.PermissionsImplementation>();
            containerRegistry.RegisterSingleton<IApplicationStateManager, ApplicationStateManager>();
            containerRegistry.RegisterSingleton<IBootstrapper, Bootstrapper>();
            containerRegistry.RegisterSingleton<IWebCamManager, WebCamManager>();
            // Open generic mapping: any ISearchEngine<T> resolves to a new SearchEngine<T> for
            // that same T.
            containerRegistry.Register(typeof(ISearchEngine<>), typeof(SearchEngine<>));

            #region -- Navigation --

            containerRegistry.RegisterForNavigation<Views.TabbedMainPage, ViewModels.TabbedMainPageViewModel>(Helpers.PageNames.TabbedMainPage);
            containerRegistry.RegisterForNavigation<Views.HomePage, ViewModels.HomePageViewModel>(Helpers.PageNames.Home);
            containerRegistry.RegisterForNavigation<Views.ShopPage, ViewModels.ShopPageViewModel>(Helpers.PageNames.Shop);
            containerRegistry.RegisterForNavigation<Views.MenuPage, ViewModels.MenuPageViewModel>(Helpers.PageNames.Menu);
            containerRegistry.RegisterForNavigation<Views.MapPage, ViewModels.MapPageViewModel>(Helpers.PageNames.Map);
            containerRegistry.RegisterForNavigation<Views.AddressSelectionPage, ViewModels.AddressSelectionPageViewModel>(Helpers.PageNames.AddressSelectionPage);
            containerRegistry.RegisterForRegionNavigation<Views.MapCloseByView, ViewModels.MapCloseByViewModel>(Helpers.PageNames.MapCloseBy);

            #endregion

            // Both state machine methods resolve through ContainerLocator.Container, so they must
            // run after the ILoggerProxy and IApplicationStateManager registrations above. A
            // failure in either is logged and swallowed, and the app then runs without that
            // machine.
            RegisterApplicationStateMachine();
            RegisterCloseByMapStateMachine();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            // Resolved outside the try block, so a failure to resolve the logger itself
            // propagates, while every later failure is only logged.
            var logger = ContainerLocator.Container.Resolve<ILoggerProxy>();

            try
            {
                var performanceManager = ContainerLocator.Container.Resolve<IPerformanceManager>();
                // Elapsed time since the stored timestamp. Example: stored 08:00:00.000 and now
                // 08:00:02.500 gives an offset of 2.5 seconds.
                var performanceOffset = DateTime.Now.TimeOfDay.Subtract(ApplicationInitializationOffsetTimeStamp);

                performanceManager.Start(PerformanceMetric.SplashScreenLoading_FX, performanceOffset);


                var settings = ContainerLocator.Container.Resolve<ISettings>();
                var themeService = ContainerLocator.Container.Resolve<IThemeService>();

                // An invalid culture name in settings makes CultureInfo throw here, and the catch
                // below then also skips the high-contrast step.
                SetCurrentLanguage(settings);

                // Only a true flag toggles the theme; false leaves the default theme alone.
                if (settings.Onboarding().UseHighContrast)
                {
                    themeService.ToggleHighContrastTheme(settings.Onboarding().UseHighContrast);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Runs on any property change of the localization manager and copies bridator culture into
        /// the generated resources, so lookups through AppResources follow the selected language.
        /// </summary>
        private void Current_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RESX.AppResources.Culture = LocalizationResourceManager.Current.CurrentCulture;
        }

        private void RegisterApplicationStateMachine()
        {
            var logger = ContainerLocator.Container.Resolve<ILoggerProxy>();

            try
            {
                var stateManager = ContainerLocator.Container.Resolve<IApplicationStateManager>();

                // Starts in RefreshRequired, so home blocks count as stale until
                // HomeBlocksRefreshed fires.
                var stateMachine = new StateMachine<ApplicationMachineState, ApplicationStateTrigger>(
                    ApplicationMachineState.RefreshRequired);

                // Only InIdle accepts the three change triggers, and each returns the machine to
                // RefreshRequired. By default Stateless throws InvalidOperationException for a
                // trigger the current state does not permit, such as LanguageChanged while already
                // in RefreshRequired.
                stateMachine.Configure(ApplicationMachineState.InIdle)
                    .Permit(ApplicationStateTrigger.LanguageChanged, ApplicationMachineState.RefreshRequired)
                    .Permit(ApplicationStateTrigger.HomeBlocksChanged, ApplicationMachineState.RefreshRequired)
                    .Permit(ApplicationStateTrigger.ThemeChanged, ApplicationMachineState.RefreshRequired);

                stateMachine
                    .Configure(ApplicationMachineState.RefreshRequired)
                    .Permit(ApplicationStateTrigger.HomeBlocksRefreshed, ApplicationMachineState.InIdle);


                // Stored under its own name, so it tracks state apart from the CloseByMap machine.
                stateManager.RegisterStateMachine("Main", stateMachine, true);
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        private void RegisterCloseByMapStateMachine()
        {
            var logger = ContainerLocator.Container.Resolve<ILoggerProxy>();

            try
            {
                var stateManager = ContainerLocator.Container.Resolve<IApplicationStateManager>();
                // Captured by the entry actions below and used each time they fire.
                var eventAggregator = ContainerLocator.Container.Resolve<IEventAggregator>();

                // Stateless does not run entry actions for the initial state, so building the
                // machine in RefreshRequired publishes no refresh event.
                var stateMachine = new StateMachine<ApplicationMachineState, ApplicationStateTrigger>(
                    ApplicationMachineState.RefreshRequired);

                stateMachine.Configure(ApplicationMachineState.InIdle)
                    .Permit(ApplicationStateTrigger.HasElectricVehicleChanged, ApplicationMachineState.RefreshRequired)
                    .Permit(ApplicationStateTrigger.LocationChanged, ApplicationMachineState.RefreshRequired);

                // Each entry into RefreshRequired through HasElectricVehicleChanged or
                // LocationChanged publishes MainPageRefreshEvent with a null payload. No other
                // trigger leads into RefreshRequired, so every such entry publishes.
                // CloseByMapRefreshed returns the machine to InIdle.
                stateMachine
                    .Configure(ApplicationMachineState.RefreshRequired)
                    .Permit(ApplicationStateTrigger.CloseByMapRefreshed, ApplicationMachineState.InIdle)
                    .OnEntryFrom(ApplicationStateTrigger.HasElectricVehicleChanged, () => { eventAggregator.GetEvent<MainPageRefreshEvent>().Publish(null); })
                    .OnEntryFrom(ApplicationStateTrigger.LocationChanged, () => { eventAggregator.GetEvent<MainPageRefreshEvent>().Publish(null); });

                stateManager.RegisterStateMachine("CloseByMap", stateMachine, true);
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        private void RegisterIo(IContainerRegistry containerRegistry)
        {
            // The underlying DryIoc container allows resolving while registration is still in
            // progress.
            var container = containerRegistry.GetContainer();

            // The three IO abstractions are singletons, so the instances handed to the static
            // helper are the same ones the container later injects.
            containerRegistry.RegisterSingleton<IFile, FileIO>();
            containerRegistry.RegisterSingleton<IDirectory, DirectoryIO>();
            containerRegistry.RegisterSingleton<IPath, PathIO>();

            // The static IO helper gets bridator instances now, so code that uses it does not need
            // the container.
            Implementations.IO.Initialize(
                container.Resolve<IFile>(),
                container.Resolve<IPath>(),
                container.Resolve<IDirectory>());
        }

        private void RegisterLocalization()
        {
            // Subscribes first so later culture changes, including the one from
            // SetCurrentLanguage, reach AppResources.Culture. Init then points the manager at the
            // generated resource set.
            LocalizationResourceManager.Current.PropertyChanged += new PropertyChangedEventHandler(Current_PropertyChanged);
            LocalizationResourceManager.Current.Init(RESX.AppResources.ResourceManager);
        }

        private void RegisterLogging(IContainerRegistry containerRegistry)
        {
            var container = containerRegistry.GetContainer();
            // Resolving the ISettings singleton here creates it during registration, which is why
            // RegisterSettings must run earlier.
            var settings = container.Resolve<ISettings>();

            // Template and level are read once, so changing them in settings later has no effect
            // on this logger.
            var template = settings.Global().LogMessageTemplate;
            var logLevel = settings.Global().LogLevel;

            // Replaces Serilog's process-wide static logger immediately, before any service is
            // resolved. The file sink writes under AppDataDirectory/Logs, and daily rolling
            // inserts the period into the name before the extension. Files are capped at
            // 1,073,741,824 bytes (1 GiB), and 31 of them are kept, about a month of daily files.
            // Since rollOnFileSizeLimit is not set, a day's file that reaches the cap stops
            // receiving events until the next day. The debug sink uses the same level and
            // template.
            Log.Logger = new LoggerConfiguration()
                .MinimumLevel.Is(logLevel)
                //Allows to filter by source context.
                .Enrich.WithProperty("SourceContext", null)
                .WriteTo.File(
                    IO.Path.Combine(
                        Xamarin.Essentials.FileSystem.AppDataDirectory,
                        "Logs",
                        "Log - .log"),
                    logLevel,
                    template,
                    fileSizeLimitBytes: 1073741824,
                    rollingInterval: RollingInterval.Day,
                    retainedFileCountLimit: 31)
                .WriteTo.Debug(logLevel, template)
                .CreateLogger();

            containerRegistry.RegisterSingleton<BRIDATOR.FENREVO.CommonLibraries.Logging.ILogger, Logger>();
        }

        private void RegisterMatomoAnalytic(IContainerRegistry containerRegistry)
        {
            // Registered before the container resolves IMatomoLogger just below.
            containerRegistry.RegisterSingleton<IMatomoLogger, MatomoLoggerWrapper>();

            var container = containerRegistry.GetContainer();
            var settings = container.Resolve<ISettings>();

            // URL, site id and reporting interval are read from settings once, at construction.
            var matomoAnalytics = new MatomoAnalytics(
                settings.Global().MatomoApiUrl,
                settings.Global().MatomoSiteId,
                container.Resolve<IMatomoStorage>(),
                container.Resolve<IMatomoLogger>(),
                settings.Global().MatomoReportingIntervalSeconds);

            // Registered directly on the DryIoc container as one shared instance, rather than
            // through the Prism registry.
            container.RegisterInstance<IMatomoAnalytics>(matomoAnalytics);

            // Transient, so every resolve creates a new decorator, while each decorator receives
            // the shared IMatomoAnalytics.
            containerRegistry.Register<IMatomoAnalyticsDecorator, MatomoAnalyticsDecorator>();
        }

        private void RegisterOtherClasses(IContainerRegistry containerRegistry)
        {
            // This singleton is the ILoggerProxy that OnInitialized and both state machine
            // registrations resolve.
            containerRegistry.RegisterSingleton<ILoggerProxy, LoggerProxy>();
            containerRegistry.RegisterSingleton<Xamarin.Essentials.Interfaces.IBrowser, Xamarin.Essentials.Implementation.BrowserImplementation>();
            containerRegistry.RegisterSingleton<IBrowserProxy, BrowserProxy>();
            containerRegistry.RegisterSingleton<Xamarin.Essentials.Interfaces.IAppInfo, Xamarin.Essentials.Implementation.AppInfoImplementation>();
            containerRegistry.RegisterSingleton<IStorageHelper, StorageHelper>();
            containerRegistry.RegisterSingleton<ILanguageService, LanguageService>();
            containerRegistry.RegisterSingleton<IUserInfoService, UserInfoService>();
            containerRegistry.RegisterSingleton<IThemeService, ThemeService>();
            containerRegistry.RegisterSingleton<IDefaultValueProvider, DefaultValueProvider>();
            containerRegistry.RegisterSingleton<Xamarin.Essentials.Interfaces.IShare, Xamarin.Essentials.Implementation.ShareImplementation>();
            containerRegistry.RegisterSingleton<IPhoneDialer, Xamarin.Essentials.Implementation.PhoneDialerImplementation>();
            containerRegistry.RegisterSingleton<ILauncher, Xamarin.Essentials.Implementation.LauncherImplementation>();
            containerRegistry.RegisterSingleton<IAppNavigationService, AppNavigationService>();
            containerRegistry.RegisterSingleton<IDeviceInfo, Xamarin.Essentials.Implementation.DeviceInfoImplementation>();
            containerRegistry.RegisterSingleton<IMapManager, MapManager>();
            containerRegistry.RegisterSingleton<IMapDrawingService, MapDrawingService>();
            containerRegistry.RegisterSingleton<IPushNotificationsManager, PushNotificationsManager>();
            containerRegistry.RegisterSingleton<IConnectivity, Xamarin.Essentials.Implementation.ConnectivityImplementation>();
            containerRegistry.RegisterSingleton<IApplicationCache, ApplicationCache>();
            containerRegistry.RegisterSingleton<IClipboard, Xamarin.Essentials.Implementation.ClipboardImplementation>();
            containerRegistry.RegisterSingleton<IMedia, MediaPluginAdapter>();
            containerRegistry.RegisterSingleton<IPerformanceManager, PerformanceManager>();
            containerRegistry.RegisterSingleton<IAppInfoProvider, AppInfoProvider>();
            containerRegistry.RegisterSingleton<ITabbarInformationProvider, TabbarInformationProvider>();
            // Bound only for the closed type IValidator<Traffic>; other IValidator<T> types have
            // no mapping here.
            containerRegistry.RegisterSingleton<Interfaces.IValidator<Traffic>, TrafficValidator>();
            containerRegistry.RegisterSingleton<IMapPinInformationProvider, MapPinInformationProvider>();
            containerRegistry.RegisterSingleton<Xamarin.Essentials.Interfaces.IMediaPicker, Xamarin.Essentials.Implementation.MediaPickerImplementation>();
            containerRegistry.RegisterSingleton<IDialogsService, DialogsService>();
            // Registered as transient, unlike most services here, so every consumer gets bridator
            // own instance.
            containerRegistry.Register<INavigationServiceProxy, NavigationServiceProxy>();
            containerRegistry.RegisterSingleton<IDistanceCalculationService, DistanceCalculationService>();
            containerRegistry.RegisterSingleton<Xamarin.Essentials.Interfaces.ISecureStorage, Xamarin.Essentials.Implementation.SecureStorageImplementation>();
            // Transient, so each resolve gets a new authenticator instance.
            containerRegistry.Register<Xamarin.Essentials.Interfaces.IWebAuthenticator, Xamarin.Essentials.Implementation.WebAuthenticatorImplementation>();
            // Transient, so each resolve creates bridator own junctions manager.
            containerRegistry.Register<IJunctionsManager, Implementations.Manager.JunctionsManager>();

            // DB
            containerRegistry.RegisterSingleton<CommonLibraries.Database.Interfaces.IDbContextFactory<Implementations.Database.CommonDbContext>, SqliteDbContextFactory<Implementations.Database.CommonDbContext>>();
            // The database services here are singletons, and only one IDbContextFactory for
            // CommonDbContext is registered above them.
            containerRegistry.RegisterSingleton<IRoadsDbService, RoadsDbService>();
            containerRegistry.RegisterSingleton<IHomeBlockDbService, HomeBlockDbService>();
            containerRegistry.RegisterSingleton<IHomeBlockManager, HomeBlockManager>();
            containerRegistry.RegisterSingleton<IUserInfoDbService, UserInfoDbService>();
            containerRegistry.RegisterSingleton<IUserInfoManager, UserInfoManager>();
            containerRegistry.RegisterSingleton<IWebCameraDbService, WebCameraDbService>();
            containerRegistry.RegisterSingleton<IEChargingStationDbService, EChargingStationDbService>();
            containerRegistry.RegisterSingleton<IBackendDbService, BackendDbService>();
            containerRegistry.RegisterSingleton<IDestinationDbService, DestinationDbService>();
            containerRegistry.RegisterSingleton<IDestinationManager, DestinationManager>();
            containerRegistry.RegisterSingleton<IRestStationsDbService, RestStationsDbService>();
            containerRegistry.RegisterSingleton<ISalesLocationDbService, SalesLocationDbService>();
            containerRegistry.RegisterSingleton<INewsDbService, NewsDbService>();
            containerRegistry.RegisterSingleton<IConstructionSiteDbService, ConstructionSiteDbService>();
            containerRegistry.RegisterSingleton<ITrafficMessageDbService, TrafficMessageDbService>();
            containerRegistry.RegisterSingleton<IJunctionsDbService, JunctionsDbService>();
            containerRegistry.RegisterSingleton<IParkAndDriveDbService, ParkAndDriveDbService>();


        }

        private void RegisterServices(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IRodisService, RodisService>();

            containerRegistry.RegisterSingleton<IOdoService, OdoService>();

            containerRegistry.RegisterSingleton<IDiviService, DiviService>();

            containerRegistry.RegisterSingleton<ICiviService, CiviService>();

            containerRegistry.RegisterSingleton<IEmergencyInfoService, EmergencyInfoServiceAdapter>();

            containerRegistry.RegisterSingleton<IDiviManager, DiviManager>();

            containerRegistry.RegisterSingleton<ICiviManager, CiviManager>();

            containerRegistry.RegisterSingleton<IOdinService, OdinService>();

            // Registered under its concrete class only, so consumers must ask for BackendServices
            // itself rather than an interface.
            containerRegistry.RegisterSingleton<Implementations.BackendServices.BackendServices>();

            containerRegistry.RegisterSingleton<ILocationService, LocationService>();

            containerRegistry.RegisterSingleton<IApiClientLogger, ApiClientLoggerWrapper>();

            var container = containerRegistry.GetContainer();
            // Resolving the logger immediately creates the singleton registered just above, so the
            // authorization provider can be built now.
            var apiClientLogger = container.Resolve<IApiClientLogger>();
            var settings = container.Resolve<ISettings>();

            // The Odo user and password are read once here and passed by value, so settings
            // changes after registration do not reach this provider.
            var basicAuthProvider = new BasicAuthorizationProvider(
                apiClientLogger,
                settings.Global().OdoServiceUser,
                settings.Global().OdoServicePassword);

            // A single prebuilt instance serves every IAuthorizationProvider request.
            containerRegistry.RegisterInstance<IAuthorizationProvider>(basicAuthProvider);

            containerRegistry.RegisterSingleton<ITripManager, TripManager>();
            containerRegistry.RegisterSingleton<ITrafficManager, TrafficManager>();
            containerRegistry.RegisterSingleton<ITravelTimesManager, TravelTimesManager>();
            containerRegistry.RegisterSingleton<IConstructionSitesManager, ConstructionSitesManager>();
            containerRegistry.RegisterSingleton<IEChargingStationManager, EChargingStationManager>();
            containerRegistry.RegisterSingleton<IRestStationsManager, RestStationsManager>();
            containerRegistry.RegisterSingleton<ISalesLocationsManager, SalesLocationManager>();
            containerRegistry.RegisterSingleton<IRouteDbService, RouteDbService>();
            containerRegistry.RegisterSingleton<IRouteManager, RouteManager>();
            containerRegistry.RegisterSingleton<IVInfoManager, VInfoManager>();
            containerRegistry.RegisterSingleton<IEmergencyInfoManager, EmergencyInfoManager>();
            containerRegistry.RegisterSingleton<IRoadsManager, RoadsManager>();
            containerRegistry.RegisterSingleton<INewsManager, NewsManager>();
            containerRegistry.RegisterSingleton<IMatomoManager, MatomoManager>();
            containerRegistry.RegisterSingleton<IParkAndDriveManager, ParkAndDriveManager>();
            containerRegistry.RegisterSingleton<IMediaManager, MediaManager>();

        }

        private void RegisterSettings(IContainerRegistry containerRegistry)
        {
            // Later registration steps resolve this ISettings during RegisterTypes, so it must
            // stay the first registration.
            containerRegistry.RegisterSingleton<ISettings, Settings>();
            containerRegistry.RegisterSingleton<CommonLibraries.Settings.Interfaces.IPreferencesWrapper, CommonLibraries.Settings.Implementations.PreferencesWrapper>();

            // Register a settings for each Implementation
            containerRegistry.RegisterSingleton<GlobalSettings>();
            // The concrete settings classes are singletons, so every resolve of a settings class
            // returns the same object.
            containerRegistry.RegisterSingleton<OnboardingSettings>();
        }

        private void RegisterVersionTracking(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<Xamarin.Essentials.Interfaces.IVersionTracking, Xamarin.Essentials.Implementation.VersionTrackingImplementation>();
        }

        private void SetCurrentLanguage(ISettings settings)
        {
            // Example: SupportedLanguages "de; en; fr" becomes ["de", "en", "fr"] after splitting
            // on ';' and trimming.
            var localization = settings.Global().SupportedLanguages.Split(';').Select(l => l.Trim()).ToList();

            // List.IndexOf uses exact, case-sensitive string equality, and ApplicationLanguage is
            // not trimmed. With the list above, "en" gives index 1, while "EN" or " en" gives -1.
            var index = localization.IndexOf(settings.Global().ApplicationLanguage);
            // When the language is not in the list, the culture stays as it was. Setting a new
            // culture raises PropertyChanged, which Current_PropertyChanged copies into
            // AppResources.Culture.
            if (index >= 0)
            {
                var language = localization[index];
                LocalizationResourceManager.Current.CurrentCulture = new CultureInfo(language);
            }
        }
    }
}
