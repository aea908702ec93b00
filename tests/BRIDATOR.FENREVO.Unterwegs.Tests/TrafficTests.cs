using System.Linq;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Headless;
using BRIDATOR.FENREVO.Unterwegs.TrafficModule.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.TrafficModule.Views;
using Prism.Ioc;
using Syncfusion.SfPullToRefresh.XForms;
using Xamarin.Forms;
using Xunit;

namespace BRIDATOR.FENREVO.Unterwegs.Tests
{
    /// <summary>
    /// The traffic tab (notices, close by, traffic messages, roadworks, waiting times), its details
    /// pages, the km filter, pull to refresh, and the emergency notices on the Home tab.
    /// </summary>
    public class TrafficTests
    {
        #region -- Jobs --

        [Fact]
        public void TrafficTab_OpensOnImportantNotices_AndShowsEachSubView()
        {
            using var app = Start();
            app.Device.Tap("Verkehr");

            Assert.Contains("Mautpass verlängern", app.ShowWhen("Mautpass verlängern"));
            Assert.Contains("Geisterfahrer", app.ShowWhen("Geisterfahrer"));
            app.Device.Tap("In der Nähe");
            Assert.Contains("pin: Construction site", app.ShowWhen("pin: Construction site"));
            app.Device.Tap("Verkehrsmeldungen");
            Assert.Contains("A1 Wien – Salzburg", app.ShowWhen("A1 Wien – Salzburg"));
            app.Device.Tap("Baustellen");
            Assert.Contains("A4 Wien – Nickelsdorf", app.ShowWhen("A4 Wien – Nickelsdorf"));
            app.Device.Tap("Wartezeit");
            var waitingTimes = app.ShowWhen("Reisezeit Wien-Auhof");
            Assert.Contains("Wartezeit Grenze Nickelsdorf – Grenze Hegyeshalom", waitingTimes);
            Assert.Contains("label: 20 min", waitingTimes);
            Assert.Contains("label: 32 min", waitingTimes);
            Assert.Contains("label: 41 min", waitingTimes);
            Assert.Contains("Wartezeiten an den Grenzübergängen", waitingTimes);
        }

        [Fact]
        public void TrafficMessageOfARoad_OpensDetails_WithKmAndUpdateTime_AndShowsOnMap()
        {
            using var app = Start();
            app.Device.Tap("Verkehr");
            app.ShowWhen("Mautpass");
            app.Device.Tap("Verkehrsmeldungen");
            app.ShowWhen("A1 Wien – Salzburg");
            app.Device.Tap("A1 Wien – Salzburg");
            app.ShowWhen("Zeitverlust");
            app.Device.Tap("Zeitverlust");

            var details = app.ShowWhen("• km 152.00");
            Assert.Contains("[TrafficDetailsPage]", details);
            Assert.Contains("Stau vor dem Knoten Linz", details);
            Assert.Matches(@"label: \d\d\.\d\d\.\d{4} \d\d:\d\d:\d\d", details);
            app.Device.Tap("Auf der Karte zeigen");
            Assert.Contains("[MapPage]", app.ShowWhen("[MapPage]"));
        }

        [Fact]
        public void RoadworksOfARoad_OpenDetails_WithLengthLocationAndEnd()
        {
            using var app = Start();
            app.Device.Tap("Verkehr");
            app.ShowWhen("Mautpass");
            app.Device.Tap("Baustellen");
            app.ShowWhen("A2 Wien – Villach");
            app.Device.Tap("A2 Wien – Villach");
            app.ShowWhen("Fahrbahnsanierung");
            app.Device.Tap("Fahrbahnsanierung");

            var details = app.ShowWhen("label: 12.0 km");
            Assert.Contains("[ConstructionSiteDetailsPage]", details);
            Assert.Contains("Zwischen km 100 und km 112", details);
            Assert.Matches(@"Endet in \d+ Tagen", details);
            Assert.Contains("80 km/h", details);
        }

        [Fact]
        public void NearbyMap_PinOpensDetails_AndTheNavigatorMovesToTheNextMessage()
        {
            using var app = Start();
            app.Device.Tap("Verkehr");
            app.ShowWhen("Mautpass");
            app.Device.Tap("In der Nähe");
            app.ShowWhen("pin: Traffic message");
            app.Device.Tap("Traffic message");
            var first = app.ShowWhen("Stau vor dem Knoten Linz");

            app.Device.Tap("Nächste Webcam");
            app.ShowWhenGone("Stau vor dem Knoten Linz");
            var next = app.ShowWhen("Vorige Webcam");
            Assert.Contains("[TrafficDetailsPage]", first);
            Assert.Contains("• km", next);
            Assert.DoesNotContain("Stau vor dem Knoten Linz", next);
        }

        [Fact]
        public void KmFilter_NarrowsTheRoadworksToTheChosenRange()
        {
            using var app = Start();
            OpenRoadworksFilter(app);

            app.Device.Tap("ab km: 30");
            app.Device.Type(IndexOf(app.ShowWhen("entry: 30"), "entry: 30"), "100");
            app.Device.Tap(ConfirmIndex(app.ShowWhen("ab km: 100")));

            app.ShowWhenGone("A4 Wien – Nickelsdorf");
            var screen = app.ShowWhen("A2 Wien – Villach");
            Assert.Contains("A1 Wien – Salzburg", screen);
            Assert.DoesNotContain("A4 Wien – Nickelsdorf", screen);
            Assert.True(((TrafficMessagesPageViewModel)app.ViewModel).IsFilterSet);
        }

        [Fact]
        public void PullToRefresh_ReloadsTheShownSubView()
        {
            using var app = Start();
            app.Device.Tap("Verkehr");
            app.ShowWhen("Mautpass");
            app.Device.Tap("Wartezeit");
            app.ShowWhen("Wartezeit Grenze");
            var shown = OnScreen<WaitingTimesView>("WaitingTimes");

            HeadlessDevice.Main.InvokeAsync(() => OnScreen<SfPullToRefresh>().StartRefreshing()).Wait();

            var screen = app.ShowWhen(_ => OnScreen<WaitingTimesView>("WaitingTimes") != shown);
            Assert.NotSame(shown, OnScreen<WaitingTimesView>("WaitingTimes"));
            Assert.Contains("Wartezeit Grenze", screen);
            Assert.False(((TrafficMessagesPageViewModel)app.ViewModel).IsRefreshing);
        }

        [Fact]
        public void HomeTab_ShowsEmergencyNotice_AndTheUpdateTileUntilClosed_OrTheAppVersionChanges()
        {
            using var app = Start();

            var screen = app.ShowWhen("Dies ist ein Testsystem");
            Assert.Contains("Eine neue Version der App ist verfügbar.", screen);
            app.Device.Tap("Close");
            screen = app.ShowWhen("Dies ist ein Testsystem");
            Assert.DoesNotContain("Eine neue Version der App ist verfügbar.", screen);

            var printed = app.Printed(() => app.Device.Tap("Weiterlesen"), "https://motorway-operator.example/status");
            Assert.Contains("https://motorway-operator.example/status", printed);
            app.Device.Tap("Verkehr");
            app.Device.Tap("Start");
            Assert.DoesNotContain("Eine neue Version", app.ShowWhen("Dies ist ein Testsystem"));
            ContainerLocator.Container.Resolve<ISettings>().Global().LastAppVersion = "0.9";
            app.Device.Tap("Verkehr");
            app.Device.Tap("Start");
            Assert.Contains("Eine neue Version", app.ShowWhen("Eine neue Version"));
        }

        [Fact]
        public void OpenedPushNotification_SelectsTheTrafficTab()
        {
            using var app = Start();
            app.Device.Tap("Webcams");

            app.Device.OpenNotification();

            Assert.Contains("tab: Verkehr *", app.ShowWhen("tab: Verkehr *"));
        }

        #endregion

        #region -- Rules --

        [Fact]
        public void KmFilter_KeepsTheLowerBoundBelowTheUpper_StripsLeadingZeros_AndResets()
        {
            using var app = Start();
            OpenRoadworksFilter(app);

            app.Device.Tap("ab km: 30");
            app.Device.Type(IndexOf(app.ShowWhen("entry: 30"), "entry: 30"), "205");
            Assert.Contains("link: ab km: 30", app.ShowWhen("ab km"));
            app.Device.Tap("bis km: 205");
            app.Device.Type(IndexOf(app.ShowWhen("entry: 205"), "entry: 205"), "0150");
            Assert.Contains("link: bis km: 150", app.ShowWhen("bis km: 150"));

            app.Device.Tap("Reset");
            Assert.Contains("link: bis km: 205", app.ShowWhen("bis km: 205"));
        }

        [Fact]
        public void NearbyMap_ShownAgain_KeepsItsPins_WithoutReloading()
        {
            using var app = Start();
            app.Device.Tap("Verkehr");
            app.ShowWhen("Mautpass");
            app.Device.Tap("In der Nähe");
            app.ShowWhen("pin: Construction site");
            app.Device.Tap("Wartezeit");
            app.ShowWhen("Wartezeit Grenze");

            app.Device.Tap("In der Nähe");

            Assert.Contains("pin: Construction site", app.ShowWhen("pin: Construction site"));
            Assert.Equal(ApplicationMachineState.InIdle, ContainerLocator.Container.Resolve<IApplicationStateManager>().GetState("TrafficCloseBy"));
        }

        [Fact]
        public void NearbyMap_WithoutLocation_OffersToEditTheLocation()
        {
            using var app = new AppHost().With("OnboardingDone", true).HandBackTexts();
            Xamarin.Essentials.Preferences.Set("device.permission.LocationWhenInUse", "Denied");
            Xamarin.Essentials.Preferences.Set("ApplicationLanguage", "de");
            app.Start();
            app.Device.Tap("Verkehr");
            app.ShowWhen("Mautpass");
            app.Device.Tap("In der Nähe");

            Assert.Contains("Kein Standort festgelegt", app.ShowWhen("Kein Standort festgelegt"));
            app.Device.Tap("Standort ändern");
            Assert.Contains("[LocationPage]", app.ShowWhen("[LocationPage]"));
        }

        [Fact]
        public async System.Threading.Tasks.Task WaitingTimes_ShortWaitsGreen_LongerRed_NoDataPlain()
        {
            using var app = Start();

            var times = await ContainerLocator.Container.Resolve<ITravelTimesManager>().GetTravelTimesAsync();

            var nickelsdorf = times.Single(t => t.PoiLeft == "Nickelsdorf");
            var inzersdorf = times.Single(t => t.PoiLeft == "Wien-Inzersdorf");
            Assert.Equal(ColoredLabelState.Red, nickelsdorf.ColoredLabelState1);
            Assert.Equal(ColoredLabelState.Green, nickelsdorf.ColoredLabelState2);
            Assert.Equal(ColoredLabelState.Default, inzersdorf.ColoredLabelState2);
            Assert.Equal(ColoredLabelState.Default, new TravelTimeModel { Direction1Text = "20 min" }.ColoredLabelState2);
            Assert.True(nickelsdorf.IsBorder && inzersdorf.IsStandard);
        }

        #endregion

        #region -- Helpers --

        /// <summary>
        /// A device whose onboarding is done, located in Vienna, its app set to German (the texts
        /// handed back at its end).
        /// </summary>
        private static AppHost Start()
        {
            var app = AppHost.Onboarded().HandBackTexts();
            Xamarin.Essentials.Preferences.Set("ApplicationLanguage", "de");
            return app.Start();
        }

        /// <summary>
        /// Opens the roadworks sub-view and its km filter sheet (the first icon button of the title).
        /// </summary>
        private static void OpenRoadworksFilter(AppHost app)
        {
            app.Device.Tap("Verkehr");
            app.ShowWhen("Mautpass");
            app.Device.Tap("Baustellen");
            app.ShowWhen("A4 Wien – Nickelsdorf");
            app.Device.Tap(IndexOf(app.ShowWhen("[2] tappable: IconButtonBase"), "tappable: IconButtonBase"));
            app.ShowWhen("ab km: 30");
        }

        /// <summary>
        /// The index the screen gives the first element shown as <paramref name="element"/>.
        /// </summary>
        private static string IndexOf(string screen, string element)
        {
            var line = screen.Split('\n').First(l => l.Contains("] " + element));
            return line.Substring(1, line.IndexOf(']') - 1);
        }

        /// <summary>
        /// The filter sheet's confirm icon: the element just before its first km field.
        /// </summary>
        private static string ConfirmIndex(string screen)
        {
            return (int.Parse(IndexOf(screen, "link: ab km")) - 1).ToString();
        }

        /// <summary>
        /// The first view of the type on the shown tab.
        /// </summary>
        private static T OnScreen<T>() where T : Element
        {
            return AppHost.Descendants(((TabbedPage)Screen.VisiblePage()).CurrentPage).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// A property of the view model of the first view of the type on the shown tab, read on the main thread.
        /// </summary>
        private static object OnScreen<T>(string property) where T : Element
        {
            object value = null;
            HeadlessDevice.Main.InvokeAsync(() =>
            {
                var model = OnScreen<T>().BindingContext;
                value = model.GetType().GetProperty(property).GetValue(model);
            }).Wait();
            return value;
        }

        #endregion
    }
}
