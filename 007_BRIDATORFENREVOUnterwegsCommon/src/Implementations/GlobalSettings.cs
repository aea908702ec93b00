using BRIDATOR.FENREVO.CommonLibraries.Settings.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using Serilog.Events;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    /// <summary>
    /// The application wide settings. Each is stored in the preferences under its property name;
    /// a value stored there (e.g. a service URL) wins over the default.
    /// </summary>
    public class GlobalSettings : SettingsBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalSettings"/> class.
        /// </summary>
        public GlobalSettings(IPreferencesWrapper wrapper) : base(wrapper)
        {
        }


        /// <summary>
        /// Base URL of the road data service (Odo), also used for routing (Rodis).
        /// </summary>
        public string OdoServiceUrl
        {
            get => GetValue<string>(nameof(OdoServiceUrl));
        }

        /// <summary>
        /// User of the Basic authorization sent to Odo, Rodis and Odin.
        /// </summary>
        public string OdoServiceUser
        {
            get => GetValue<string>(nameof(OdoServiceUser));
        }

        /// <summary>
        /// Password of the Basic authorization sent to Odo, Rodis and Odin.
        /// </summary>
        public string OdoServicePassword
        {
            get => GetValue<string>(nameof(OdoServicePassword));
        }

        /// <summary>
        /// Base URL of the push registration service (Odin).
        /// </summary>
        public string OdinServiceUrl
        {
            get => GetValue<string>(nameof(OdinServiceUrl));
        }

        /// <summary>
        /// Base URL of the account data service (CiVi).
        /// </summary>
        public string CiViServiceUrl
        {
            get => GetValue<string>(nameof(CiViServiceUrl));
        }

        /// <summary>
        /// Base URL of the customer account service (DiVi).
        /// </summary>
        public string DiViServiceUrl
        {
            get => GetValue<string>(nameof(DiViServiceUrl));
        }

        /// <summary>
        /// Base URL of the emergency information service.
        /// </summary>
        public string EmergencyInfoServiceUrl
        {
            get => GetValue<string>(nameof(EmergencyInfoServiceUrl));
        }

        /// <summary>
        /// Tracking endpoint of the analytics.
        /// </summary>
        public string MatomoApiUrl
        {
            get => GetValue<string>(nameof(MatomoApiUrl));
        }

        /// <summary>
        /// Site id sent with every analytics request.
        /// </summary>
        public int MatomoSiteId
        {
            get => GetValue<int>(nameof(MatomoSiteId));
        }

        /// <summary>
        /// Seconds between two sends of the queued analytics requests.
        /// </summary>
        public int MatomoReportingIntervalSeconds
        {
            get => GetValue<int>(nameof(MatomoReportingIntervalSeconds));
        }

        /// <summary>
        /// URL template of the base map tiles.
        /// </summary>
        public string MapTileUrlTemplate
        {
            get => GetValue<string>(nameof(MapTileUrlTemplate));
        }

        /// <summary>
        /// URL template of the traffic situation tiles.
        /// </summary>
        public string TelraraTileUrlTemplate
        {
            get => GetValue<string>(nameof(TelraraTileUrlTemplate));
        }

        /// <summary>
        /// URL template of the route planner tiles.
        /// </summary>
        public string VaoTileUrlTemplate
        {
            get => GetValue<string>(nameof(VaoTileUrlTemplate));
        }

        /// <summary>
        /// Address of the route planner web page.
        /// </summary>
        public string RouteplanerUrl
        {
            get => GetValue<string>(nameof(RouteplanerUrl));
        }

        /// <summary>
        /// Serilog output template of the log.
        /// </summary>
        public string LogMessageTemplate
        {
            get => GetValue<string>(nameof(LogMessageTemplate));
        }

        /// <summary>
        /// Minimum level written to the log.
        /// </summary>
        public LogEventLevel LogLevel
        {
            get => GetValue<LogEventLevel>(nameof(LogLevel));
        }

        /// <summary>
        /// The application languages, separated by ';'.
        /// </summary>
        public string SupportedLanguages
        {
            get => GetValue<string>(nameof(SupportedLanguages));
        }

        /// <summary>
        /// Language used when the device language is not supported.
        /// </summary>
        public string UnsupportedLanguageFallbackApplicationLanguage
        {
            get => GetValue<string>(nameof(UnsupportedLanguageFallbackApplicationLanguage));
        }

        /// <summary>
        /// The language chosen by the user; empty until one is chosen.
        /// </summary>
        public string ApplicationLanguage
        {
            get => GetValue<string>(nameof(ApplicationLanguage));
            set => SetValue(value, propertyName: nameof(ApplicationLanguage));
        }

        /// <summary>
        /// Order of the countries in the street lists, lower-case keys separated by ';'.
        /// </summary>
        public string CountryOrder
        {
            get => GetValue<string>(nameof(CountryOrder));
        }

        /// <summary>
        /// The chosen theme as an OSAppTheme value.
        /// </summary>
        public int CurrentTheme
        {
            get => GetValue<int>(nameof(CurrentTheme));
            set => SetValue(value, nameof(CurrentTheme));
        }

        /// <summary>
        /// Timeout of a backend request in milliseconds.
        /// </summary>
        public int DefaultHttpRequestTimeout
        {
            get => GetValue<int>(nameof(DefaultHttpRequestTimeout));
        }

        /// <summary>
        /// How long a snack bar stays visible, in milliseconds.
        /// </summary>
        public int SnackBarTimeout
        {
            get => GetValue<int>(nameof(SnackBarTimeout));
        }

        /// <summary>
        /// Number of unused destinations kept.
        /// </summary>
        public int RecentDestinationsAmount
        {
            get => GetValue<int>(nameof(RecentDestinationsAmount));
        }

        /// <summary>
        /// Interval of the traffic data reload in milliseconds.
        /// </summary>
        public int DefaultDataReloadIntervalMilliseconds
        {
            get => GetValue<int>(nameof(DefaultDataReloadIntervalMilliseconds));
        }

        /// <summary>
        /// A saved route is preferred while it is at most this many seconds slower than the fastest one.
        /// </summary>
        public int RoutesComparingThresholdSeconds
        {
            get => GetValue<int>(nameof(RoutesComparingThresholdSeconds));
        }

        /// <summary>
        /// Unix time (seconds) until which the feedback tile is shown.
        /// </summary>
        public long FeedbackTileDisappearingDeadlineUnixTime
        {
            get => GetValue<long>(nameof(FeedbackTileDisappearingDeadlineUnixTime));
        }

        /// <summary>
        /// Unix time (seconds) until which the new version tile is shown.
        /// </summary>
        public long NewAppVersionTileDisappearingDeadlineUnixTime
        {
            get => GetValue<long>(nameof(NewAppVersionTileDisappearingDeadlineUnixTime));
            set => SetValue(value, nameof(NewAppVersionTileDisappearingDeadlineUnixTime));
        }

        /// <summary>
        /// The app version of the last start.
        /// </summary>
        public string LastAppVersion
        {
            get => GetValue<string>(nameof(LastAppVersion));
            set => SetValue(value, propertyName: nameof(LastAppVersion));
        }

        /// <summary>
        /// Whether the device registers for push notifications.
        /// </summary>
        public bool AllowPushNotifications
        {
            get => GetValue<bool>(nameof(AllowPushNotifications));
        }

        /// <summary>
        /// Whether the user agreed to the analytics; nothing is tracked without it.
        /// </summary>
        public bool AllowMatomoTracking
        {
            get => GetValue<bool>(nameof(AllowMatomoTracking));
            set => SetValue(value, nameof(AllowMatomoTracking));
        }

        /// <summary>
        /// Whether the development aids are shown.
        /// </summary>
        public bool DevelopmenMode
        {
            get => GetValue<bool>(nameof(DevelopmenMode));
        }

        /// <summary>
        /// Whether the new version tile may be shown.
        /// </summary>
        public bool ShowUpdateInfoTile
        {
            get => GetValue<bool>(nameof(ShowUpdateInfoTile));
        }

        /// <summary>
        /// True until the first sync with the account data service is done.
        /// </summary>
        public bool IsFirstSync
        {
            get => GetValue<bool>(nameof(IsFirstSync));
            set => SetValue(value, nameof(IsFirstSync));
        }

        /// <summary>
        /// Whether the push definitions of the routes are written to the backend.
        /// </summary>
        public bool PushDefinitionsInSync
        {
            get => GetValue<bool>(nameof(PushDefinitionsInSync));
            set => SetValue(value, nameof(PushDefinitionsInSync));
        }

        /// <summary>
        /// Whether the tooltip of the traffic query is shown.
        /// </summary>
        public bool ShowTrafficQueryTooltip
        {
            get => GetValue<bool>(nameof(ShowTrafficQueryTooltip));
            set => SetValue(value, nameof(ShowTrafficQueryTooltip));
        }

        /// <inheritdoc />
        protected override void ApplyDefaultSettings()
        {
            SetDefaultValue(nameof(OdoServiceUrl), "https://odo.motorway-operator.example/");
            SetDefaultValue(nameof(OdoServiceUser), "");
            SetDefaultValue(nameof(OdoServicePassword), "");
            SetDefaultValue(nameof(OdinServiceUrl), "https://odin.motorway-operator.example/");
            SetDefaultValue(nameof(CiViServiceUrl), "https://civi.motorway-operator.example/");
            SetDefaultValue(nameof(DiViServiceUrl), "https://divi.motorway-operator.example/");
            SetDefaultValue(nameof(EmergencyInfoServiceUrl), "https://status.motorway-operator.example/");
            SetDefaultValue(nameof(MatomoApiUrl), "https://analytics.motorway-operator.example/matomo.php");
            SetDefaultValue(nameof(MatomoSiteId), 1);
            SetDefaultValue(nameof(MatomoReportingIntervalSeconds), 30);
            SetDefaultValue(nameof(MapTileUrlTemplate), "https://tiles.motorway-operator.example/basemap/{z}/{x}/{y}.png");
            SetDefaultValue(nameof(TelraraTileUrlTemplate), "https://tiles.motorway-operator.example/wms?service=WMS&request=GetMap&layers=traffic&format=image%2fpng&transparent=true&version=1.3.0&width=256&height=256&crs=EPSG%3A3857&bbox={0},{1}");
            SetDefaultValue(nameof(VaoTileUrlTemplate), "https://tiles.motorway-operator.example/vao/{z}/{x}/{y}.png");
            SetDefaultValue(nameof(RouteplanerUrl), "https://routes.motorway-operator.example/");
            SetDefaultValue(nameof(LogMessageTemplate), "{Timestamp:yyyy-MM-dd HH:mm:ss.fff} [{Level:u3}] {Message:lj}{NewLine}{Exception}");
            SetDefaultValue(nameof(LogLevel), LogEventLevel.Information);
            SetDefaultValue(nameof(SupportedLanguages), "de; en");
            SetDefaultValue(nameof(UnsupportedLanguageFallbackApplicationLanguage), "en");
            SetDefaultValue(nameof(ApplicationLanguage), "");
            SetDefaultValue(nameof(CountryOrder), "at;de;it;si;hu;sk;cz;ch");
            SetDefaultValue(nameof(CurrentTheme), 0);
            SetDefaultValue(nameof(DefaultHttpRequestTimeout), 30000);
            SetDefaultValue(nameof(SnackBarTimeout), 4000);
            SetDefaultValue(nameof(RecentDestinationsAmount), 5);
            SetDefaultValue(nameof(DefaultDataReloadIntervalMilliseconds), 60000);
            SetDefaultValue(nameof(RoutesComparingThresholdSeconds), 300);
            SetDefaultValue(nameof(FeedbackTileDisappearingDeadlineUnixTime), 0L);
            SetDefaultValue(nameof(NewAppVersionTileDisappearingDeadlineUnixTime), 0L);
            SetDefaultValue(nameof(LastAppVersion), "");
            SetDefaultValue(nameof(AllowPushNotifications), true);
            SetDefaultValue(nameof(AllowMatomoTracking), false);
            SetDefaultValue(nameof(DevelopmenMode), false);
            SetDefaultValue(nameof(ShowUpdateInfoTile), true);
            SetDefaultValue(nameof(IsFirstSync), true);
            SetDefaultValue(nameof(PushDefinitionsInSync), false);
            SetDefaultValue(nameof(ShowTrafficQueryTooltip), true);
        }
    }

    /// <summary>
    /// Access to the settings groups of Common.
    /// </summary>
    public static class SettingsExtension
    {
        /// <summary>
        /// The application wide settings.
        /// </summary>
        public static GlobalSettings Global(this ISettings settings)
        {
            return Settings.Instance<GlobalSettings>();
        }

        /// <summary>
        /// The settings chosen during onboarding.
        /// </summary>
        public static OnboardingSettings Onboarding(this ISettings settings)
        {
            return Settings.Instance<OnboardingSettings>();
        }
    }
}
