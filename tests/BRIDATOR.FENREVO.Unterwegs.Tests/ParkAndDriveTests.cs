using System.Collections.ObjectModel;
using System.Linq;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Headless;
using Prism.Ioc;
using Prism.Navigation;
using Xunit;

namespace BRIDATOR.FENREVO.Unterwegs.Tests
{
    /// <summary>
    /// Park &amp; drive (020): the details a map pin or a road's list opens.
    /// </summary>
    public class ParkAndDriveTests
    {
        #region -- Jobs --

        [Fact]
        public void MapPin_OpensTheDetails_WithKmPlacesAndFacilities()
        {
            using var app = Start(48.186, 15.637);
            app.Device.Tap("MenuPage");
            app.ShowWhen("link: Karte");
            app.Device.Tap("Karte");
            app.ShowWhen("tappable: RoundedButton");
            app.Device.Tap("RoundedButton");
            app.ShowWhen("link: Park and Drive");
            app.Device.Tap("Park and Drive");
            app.ShowWhen("pin: ParkAndDrives");
            app.Device.Tap("ParkAndDrives");

            var details = app.ShowWhen("Parkplatz: 80");
            Assert.Contains("[ParkAndDriveDetailsPage]", details);
            Assert.Contains("label: Park & Drive St. Pölten", details);
            Assert.Contains("label: • km 58.00", details);
            Assert.Contains("label: WLAN", details);
            Assert.Contains("label: Bushaltestelle", details);
            Assert.Contains("label: 26 Plätze frei", details);
            Assert.Contains("label: Fahrrad", details);
            Assert.Contains("pin: Park & Drive St. Pölten", details);
        }

        [Fact]
        public void RoadList_OpensTheDetails_WhoseMapShowsTheParkAndDrivePins()
        {
            using var app = OpenRoad("A1");
            Assert.Contains("[ParkAndDriveStreetItemsPage]", app.ShowWhen("link: km 58"));
            app.Device.Tap("Park & Drive St. Pölten");
            app.ShowWhen("Parkplatz: 80");

            app.Device.Tap("Auf der Karte zeigen");
            app.ShowWhen("pin: ParkAndDrives");
            Assert.DoesNotContain("pin: Rest station", app.Device.Show());
            app.Device.Tap("ParkAndDrives");
            Assert.Contains("[ParkAndDriveDetailsPage]", app.ShowWhen("[ParkAndDriveDetailsPage]"));
        }

        #endregion

        #region -- Rules --

        [Fact]
        public void StartNavigation_WithoutALocation_SaysTheRouteCannotBeFound()
        {
            using var app = OpenRoad("A2", 0, 0);
            app.Device.Tap("Park & Drive Wiener Neustadt");
            app.ShowWhen("Parkplatz: 120");

            app.Device.Tap("Navigation starten");
            Assert.Contains("Für diese Strecke wurde keine Route gefunden.", app.ShowWhen("keine Route gefunden"));
        }

        #endregion

        #region -- Helpers --

        private static AppHost Start(double latitude, double longitude)
        {
            return AppHost.Onboarded().With("device.latitude", latitude).With("device.longitude", longitude).With("ApplicationLanguage", "de").Start();
        }

        /// <summary>
        /// The road's park &amp; drive list, opened as the road selection opens it.
        /// </summary>
        private static AppHost OpenRoad(string road, double latitude = 48.2082, double longitude = 16.3738)
        {
            var app = Start(latitude, longitude);
            var items = ContainerLocator.Container.Resolve<IParkAndDriveManager>().GetParkAndDriveFromCacheAsync().Result
                .Where(p => p.Road.RoadShortTxt == road).ToList();
            HeadlessDevice.Main.InvokeAsync(() => ContainerLocator.Container.Resolve<INavigationServiceProxy>().NavigateAsync("StreetParkAndDriveItemsPage",
                new NavigationParameters { { "StreetListItems", new ObservableCollection<ParkAndDriveModel>(items) }, { "StreetListItemsRoad", items[0].Road } })).Wait();
            app.ShowWhen("link: " + items[0].Name);
            return app;
        }

        #endregion
    }
}
