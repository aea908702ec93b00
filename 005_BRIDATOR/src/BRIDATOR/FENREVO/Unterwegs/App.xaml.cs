namespace BRIDATOR.FENREVO.Unterwegs
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using BRIDATOR.FENREVO.CommonLibraries.Database.Interfaces;
    using BRIDATOR.FENREVO.Unterwegs.Common;
    using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
    using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
    using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Database;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
    using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
    using Microsoft.EntityFrameworkCore;
    using Prism;
    using Prism.Events;
    using Prism.Ioc;
    using Prism.Modularity;
    using Prism.Navigation;
    using Syncfusion.Licensing;
    using Xamarin.Essentials;
    using Xamarin.Essentials.Interfaces;
    using Xamarin.Forms;

    /// <summary>
    /// App - The basic logic required for the Main App Startup.
    /// </summary>
    /// <seealso cref="Prism.DryIoc.PrismApplication" />
    public partial class App
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="App"/> class.
        /// </summary>
        /// <param name="initializer">The initializer.</param>
        public App(IPlatformInitializer initializer)
        : base(initializer)
        {
            SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");

            // Must run before any VersionTracking property is read, or first-launch and version
            // history are not recorded.
            VersionTracking.Track();
        }

        /// <inheritdoc/>
        protected override void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
            moduleCatalog.RegisterModule<Common.CommonModule>();
            moduleCatalog.RegisterModule<DevelopmentModule.DevelopmentModule>();
            moduleCatalog.RegisterModule<OnboardingModule.OnboardingModule>();
            moduleCatalog.RegisterModule<DestinationsModule.DestinationsModule>();
            moduleCatalog.RegisterModule<DirectionModule.DirectionModule>();
            moduleCatalog.RegisterModule<SettingsModule.SettingsModule>();
            moduleCatalog.RegisterModule<WebCamModule.WebCamModule>();
            moduleCatalog.RegisterModule<TrafficModule.TrafficModule>();
            moduleCatalog.RegisterModule<ChargingStationModule.ChargingStationModule>();
            moduleCatalog.RegisterModule<ProductsModule.ProductsModule>();
            moduleCatalog.RegisterModule<RestAreasModule.RestAreasModule>();
            moduleCatalog.RegisterModule<RoadInformationModule.RoadInformationModule>();
            moduleCatalog.RegisterModule<SalesLocationsModule.SalesLocationsModule>();
            moduleCatalog.RegisterModule<NewsModule.NewsModule>();
            moduleCatalog.RegisterModule<ParkAndDriveModule.ParkAndDriveModule>();
        }

        /// <inheritdoc/>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<NavigationPage>(nameof(NavigationPage));
        }

        /// <inheritdoc/>
        protected override void OnInitialized()
        {
            this.InitializeComponent();
        }

        /// <inheritdoc/>
        protected override void OnResume()
        {
            base.OnResume();
            this.Container.Resolve<IEventAggregator>().GetEvent<ApplicationActivatedEvent>().Publish(new ApplicationActivatedEventParams());
            this.Container.Resolve<IMatomoAnalyticsDecorator>().TrackEvent(MatomoCategory.Usage, MatomoAction.AppStarted);
        }

        /// <summary>
        /// Called when the Application is fully initialised. At this time all ContainerRegistrations are finished and Plugins, etc. can be used safely.
        /// </summary>
        protected override async void OnStart()
        {
            ILoggerProxy logger = this.Container.Resolve<ILoggerProxy>();
            try
            {
                logger.Info("Application start");
                this.Container.Resolve<IMatomoAnalyticsDecorator>().TrackEvent(MatomoCategory.Usage, MatomoAction.AppStarted);

                // Awaited before navigation. If migration still fails after the database was
                // removed, no page is opened at all; control jumps straight to the catch.
                await this.DataBaseMigrationAsync(logger);

                var settings = this.Container.Resolve<ISettings>();
                var navigationService = this.Container.Resolve<INavigationServiceProxy>();
                // The stored integer is cast without validation, e.g. 2 becomes OSAppTheme.Dark
                // and 0 becomes Unspecified, which follows the system.
                Current.UserAppTheme = (OSAppTheme)Enum.ToObject(typeof(OSAppTheme), settings.Global().CurrentTheme);
                if (settings.Onboarding().OnboardingDone)
                {
                    StringBuilder navigationPath = new StringBuilder();
                    // With tabs "A" and "B" this yields
                    // "NavigationPage/TabbedMainPage?createTab=A&createTab=B&". Tab names are not
                    // escaped, so they must not contain '&' or '='.
                    navigationPath.Append("NavigationPage/TabbedMainPage?");
                    foreach (string tab in this.Container.Resolve<ITabbarInformationProvider>().GetTabNames())
                    {
                        navigationPath.Append(KnownNavigationParameters.CreateTab + "=" + tab + "&");
                    }

                    await navigationService.NavigateAsync(navigationPath.ToString());
                }
                else
                {
                    // Runs on every start until onboarding is finished, so tokens are cleared each
                    // time.
                    await navigationService.NavigateAsync("NavigationPage/Onboarding");

                    // Delete all stored Tokens on SecureStorage
                    var secureStorage = this.Container.Resolve<ISecureStorage>();
                    secureStorage.Remove("DiviLongToken");
                    secureStorage.Remove("DiviLongSessionId");
                    secureStorage.Remove("DiviCustomerId");
                    secureStorage.Remove("DiviSessionId");
                    secureStorage.Remove("CiviToken");
                }

                // The bootstrapper starts only after the first page is shown and runs on the
                // thread pool, so any UI work inside it must marshal to the main thread. It is
                // awaited so bridator failures reach the catch.
                await Task.Run(async () => await this.Container.Resolve<IBootstrapper>().InitAsync());
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Migrates the Database to the newest Version -> Critical: Data which is not Migratable is removed!
        /// </summary>
        /// <param name="logger">Instance of the LoggerProxy.</param>
        /// <returns>A task.</returns>
        private async Task DataBaseMigrationAsync(ILoggerProxy logger)
        {
            CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext> contextFactory = this.Container.Resolve<CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext>>();

            // Disposed asynchronously even when MigrateAsync throws.
            await using (CommonDbContext dbContext = contextFactory.Create())
            {
                try
                {
                    await dbContext.Database.MigrateAsync();
                }
                catch (Exception ex)
                {
                    logger.Error(ex.Message, ex);
                    await dbContext.Database.EnsureDeletedAsync();
                    await dbContext.Database.MigrateAsync();
                }

                logger.Info("DB migration finished sucessfully");
            }
        }
    }
}
