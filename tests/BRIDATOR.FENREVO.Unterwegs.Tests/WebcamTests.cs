using System.Linq;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Headless;
using BRIDATOR.FENREVO.Unterwegs.WebCamModule.Implementations;
using BRIDATOR.FENREVO.Unterwegs.WebCamModule.ViewModels;
using Prism.Ioc;
using Xamarin.Forms;
using Xunit;

namespace BRIDATOR.FENREVO.Unterwegs.Tests
{
    /// <summary>
    /// The Webcams tab (favourites, close by, roads), the webcam details and the webcam carousel of
    /// the traffic and roadworks details.
    /// </summary>
    public class WebcamTests
    {
        #region -- Jobs --

        [Fact]
        public void Favourites_AfterLogin_ListTheAccountsWebcams_AndTheStarAddsAndRemovesOne()
        {
            using var app = Start(48.2082, 16.3738);
            app.Device.Tap("Webcams");
            app.ShowWhen("button: Favoriten");
            app.Device.Tap("Favoriten");
            Assert.Contains("Melden Sie sich an, um Ihre Webcams zu sehen.", app.ShowWhen("Jetzt anmelden"));

            app.Device.Tap("Jetzt anmelden");
            Assert.Contains("link: S6 - km 34.00", app.ShowWhen("link: A1 - km 157.00"));
            app.Device.Tap("Straßen");
            ShowRoad(app, "A1 Wien – Salzburg", "A1 - km 296.00");
            TapNth(app, "tappable: Frame", 1);
            Assert.Contains("Als Favorit speichern", app.ShowWhen("Als Favorit speichern"));

            app.Device.Back();
            app.Device.Tap("Favoriten");
            app.ShowWhen("A1 - km 296.00");
            TapNth(app, "tappable: Frame", 1);
            Assert.Contains("Aus Favoriten entfernen", app.ShowWhen("Aus Favoriten entfernen"));
            app.Device.Tap("Straßen");
            app.Device.Tap("Favoriten");
            Assert.DoesNotContain("A1 - km 296.00", app.ShowWhenGone("A1 - km 296.00"));
        }

        [Fact]
        public void CloseBy_ShowsTheWebcamsNearTheDevice_AndAPinOpensTheirDetails()
        {
            using var app = Start(48.24, 14.36);
            app.Device.Tap("Webcams");

            app.ShowWhen("pin: Webcamera");
            app.Device.Tap("Webcamera");

            Assert.Contains("[WebcamDetailsPage]", app.ShowWhen("A1 Linz, km 157, Stadtgebiet"));
        }

        [Fact]
        public void Roads_ShowARoadsWebcamsAsTilesOrAsList_AndARowOpensTheDetails()
        {
            using var app = OpenRoad("A1 Wien – Salzburg", "A1 - km 296.00");
            Assert.Contains("[WebcamStreetItemsPage]", app.Device.Show());

            app.Device.Tap("IconButton");
            app.ShowWhen("A1 Salzburg Nord, km 296, Anschlussstelle");
            app.Device.Tap("A1 Salzburg Nord, km 296, Anschlussstelle");

            var details = app.ShowWhen("• km 296.00");
            Assert.Contains("[WebcamDetailsPage]", details);
            Assert.Contains("Blickrichtung Richtung Wien", details);
        }

        [Fact]
        public void Details_SizeTheStreamToTheView_SwitchDirection_StepToTheNext_AndShowOnMap()
        {
            using var app = OpenRoad("S6 Seebenstein – St. Michael", "S6 - km 34.00");
            TapNth(app, "tappable: CustomImage", 0);
            app.ShowWhen("Blickrichtung Richtung St. Michael");
            // The stream fills the view's width (393 of 392.7) at the 352 x 288 default the model falls back to.
            Assert.EndsWith("cam-s6-semmering.html?width=393&height=321", StreamUrl());

            app.Device.Tap(">");
            Assert.Contains("cam-s6-semmering-nord.html", app.ShowWhen("Blickrichtung Richtung Seebenstein") + StreamUrl());
            app.Device.Tap("Vorige Webcam");
            Assert.Contains("Blickrichtung Richtung St. Michael", app.ShowWhen("Blickrichtung Richtung St. Michael"));

            app.Device.Tap("Auf der Karte zeigen");
            app.ShowWhen("pin: Webcamera");
            app.Device.Tap("Webcamera");
            Assert.Contains("[WebcamDetailsPage]", app.ShowWhen("[WebcamDetailsPage]"));
        }

        [Fact]
        public void Carousel_InTrafficAndRoadworksDetails_OpensTheWebcamsDetails()
        {
            using var app = Start(48.2082, 16.3738);
            app.Device.Tap("Verkehr");
            app.ShowWhen("Mautpass");
            app.Device.Tap("Verkehrsmeldungen");
            OpenDetailsOf(app, "A1 Wien – Salzburg", "Zeitverlust");
            app.ShowWhen("label: A1 - km 157.00");
            app.Device.Tap("CustomImage");
            Assert.Contains("[WebcamDetailsPage]", app.ShowWhen("Blickrichtung Richtung Salzburg"));

            app.Device.Back();
            app.Device.Back();
            app.Device.Back();
            app.Device.Tap("Baustellen");
            OpenDetailsOf(app, "A1 Wien – Salzburg", "Brückenerneuerung");
            app.ShowWhen("label: A1 - km 296.00");
            app.Device.Tap("CustomImage");
            Assert.Contains("[WebcamDetailsPage]", app.ShowWhen("Blickrichtung Richtung Wien"));
        }

        #endregion

        #region -- Rules --

        [Fact]
        public void CloseBy_FarFromEveryWebcam_SaysNoneAreAvailable()
        {
            using var app = Start(48.2082, 16.3738);
            app.Device.Tap("Webcams");

            Assert.Contains("Keine Webcams verfügbar.", app.ShowWhen("Keine Webcams verfügbar."));
        }

        [Fact]
        public void Comparer_OrdersByCountry_RoadType_RoadNumber_ThenKm()
        {
            WebCamModel Cam(string country, string road, decimal km) => new WebCamModel
            {
                Kilometers = km,
                Road = new RoadModel { CountryCode = country, RoadShortTxt = road, RoadTxt = road },
            };
            var cams = new[] { Cam("de", "A8", 67), Cam("at", "L1", 2), Cam("at", "S6", 34), Cam("at", "B17", 5), Cam("at", "A2", 181), Cam("at", "A1", 296), Cam("at", "A1", 157) };

            var ordered = cams.OrderBy(c => c, new WebCamComparer()).Select(c => $"{c.Road.CountryCode} {c.Road.RoadShortTxt} {c.Kilometers}");

            Assert.Equal(new[] { "at A1 157", "at A1 296", "at A2 181", "at S6 34", "at B17 5", "at L1 2", "de A8 67" }, ordered);
        }

        [Fact]
        public void Details_ShowTheDirectionSwitchOnlyForAGroup()
        {
            using var app = Start(48.2082, 16.3738);
            var model = ContainerLocator.Container.Resolve<WebcamDetailsPageViewModel>();
            var single = new WebCamModel { Kilometers = 5, Direction = "Nord" };
            var pair = new WebCamModel { Kilometers = 5, Direction = "Süd", ImageWidth = 640, ImageHeight = 480 };
            single.WebCamGroup = pair.WebCamGroup = new[] { single, pair }.ToList();

            HeadlessDevice.Main.InvokeAsync(() => model.UpdatePageContentAsync(new WebCamModel { Kilometers = 1 })).Wait();
            Assert.False(model.IsDirectionNavigatorVisible);

            HeadlessDevice.Main.InvokeAsync(() => model.UpdatePageContentAsync(single)).Wait();
            Assert.True(model.IsDirectionNavigatorVisible);
            Assert.Equal(new[] { true, false }, model.Directions.Select(d => d.IsSelected));
        }

        [Fact]
        public void FavouriteChange_MarksTheRoadListForReload_UntilItReloaded()
        {
            using var app = Start(48.2082, 16.3738);
            var states = ContainerLocator.Container.Resolve<IApplicationStateManager>();

            states.Fire(ApplicationStateTrigger.WebCamerasFavoriteChanged);
            Assert.Equal(ApplicationMachineState.RefreshRequired, states.GetState("WebcamStreets"));

            states.Fire(ApplicationStateTrigger.WebCamerasStreetListRefreshed);
            Assert.Equal(ApplicationMachineState.InIdle, states.GetState("WebcamStreets"));
        }

        #endregion

        #region -- Helpers --

        private static AppHost Start(double latitude, double longitude)
        {
            return AppHost.Onboarded().With("device.latitude", latitude).With("device.longitude", longitude).With("ApplicationLanguage", "de").Start();
        }

        private static AppHost OpenRoad(string road, string shown)
        {
            var app = Start(48.2082, 16.3738);
            app.Device.Tap("Webcams");
            app.ShowWhen("button: Straßen");
            app.Device.Tap("Straßen");
            ShowRoad(app, road, shown);
            return app;
        }

        /// <summary>
        /// Taps the road once it is listed, and waits until its list shows <paramref name="shown"/>.
        /// </summary>
        private static void ShowRoad(AppHost app, string road, string shown)
        {
            app.ShowWhen(road);
            app.Device.Tap(road);
            app.ShowWhen(shown);
        }

        private static void OpenDetailsOf(AppHost app, string road, string item)
        {
            ShowRoad(app, road, item);
            app.Device.Tap(item);
        }

        /// <summary>
        /// Taps the nth element shown as <paramref name="entry"/> (kind and text).
        /// </summary>
        private static void TapNth(AppHost app, string entry, int nth)
        {
            var line = app.Device.Show().Split('\n').Where(l => l.TrimEnd().EndsWith("] " + entry)).ElementAt(nth);
            app.Device.Tap(line.Substring(1, line.IndexOf(']') - 1));
        }

        /// <summary>
        /// The address the details page's stream view shows.
        /// </summary>
        private static string StreamUrl()
        {
            string url = null;
            HeadlessDevice.Main.InvokeAsync(() =>
            {
                var page = Screen.VisiblePage();
                url = (page.FindByName<WebView>("WebViewControl")?.Source as UrlWebViewSource)?.Url;
            }).Wait();
            return url;
        }

        #endregion
    }
}
