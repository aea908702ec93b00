using System;
using System.Linq;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Headless;
using BRIDATOR.FENREVO.Unterwegs.RestAreasModule.ViewModels;
using Xunit;

namespace BRIDATOR.FENREVO.Unterwegs.Tests
{
    /// <summary>
    /// The rest areas (014): the start page with its close-by map, roads and filter, and the details
    /// its pins, road lists, the route details and the map open.
    /// </summary>
    public class RestAreaTests
    {
        #region -- Jobs --

        [Fact]
        public void StartPage_ShowsCloseByAndRoads_AndAConfirmedFilterReloadsTheActiveTab()
        {
            using var app = OpenStartPage();
            app.ShowWhen("pin: Rest area");
            Assert.Equal(6, RestAreasOnMap(app, 6).Length);

            Filter(app, "Hotel");
            Assert.Equal(new[] { "Hügelblick" }, RestAreasOnMap(app, 1));

            app.Device.Tap("Straßen");
            var roads = app.ShowWhen("A1 Wien – Salzburg");
            Assert.DoesNotContain("A2 Wien – Villach", roads);
        }

        [Fact]
        public void CloseBy_APinOpensTheRestAreasDetails()
        {
            using var app = OpenStartPage();
            app.ShowWhen("pin: Rest area");
            app.Device.Tap("Rest area");

            var details = app.ShowWhen("label: km ");
            Assert.Contains("[RestAreaDetailsPage]", details);
            Assert.DoesNotContain("Auf der Karte zeigen", details);
        }

        [Fact]
        public void ByRoad_DetailsShowFacilitiesAndTruckParking_NavigateStepAndShowOnMap()
        {
            using var app = OpenRoad();
            var items = app.Device.Show();
            Assert.Contains("[RestAreaStreetItemsPage]", items);
            Assert.Contains("link: Seewiese", items);

            app.Device.Tap("Hügelblick");
            var details = app.ShowWhen("Tankstelle: Tankstelle Beispiel, 00:00-24:00");
            Assert.Contains("label: km 60.00", details);
            Assert.Contains("Hotel: Motel Rastblick, Unbekannt", details);
            Assert.EndsWith("CheckFull.svg", ((RestAreaDetailsPageViewModel)app.ViewModel).TruckAvailableIconSource);
            Assert.Contains("Launcher.OpenAsync", app.Printed(() => app.Device.Tap("Navigation starten"), "Launcher.OpenAsync"));

            app.Device.Tap("Nächste Webcam");
            app.ShowWhen("Raststation Seewiese");
            Assert.EndsWith("MinusFull.svg", ((RestAreaDetailsPageViewModel)app.ViewModel).TruckAvailableIconSource);

            app.Device.Tap("Auf der Karte zeigen");
            app.ShowWhen("pin: Rest station");
            app.Device.Tap("Rest station");
            Assert.Contains("[RestAreaDetailsPage]", app.ShowWhen("[RestAreaDetailsPage]"));
        }

        #endregion

        #region -- Rules --

        [Fact]
        public void Filter_AllSelectedItemsMustHold_AndUnselectingThemShowsAllAgain()
        {
            using var app = OpenStartPage();
            app.ShowWhen("pin: Rest area");

            Filter(app, "Ohne Ausstattung", "Lkw-Parken");
            Assert.Equal(new[] { "Chiemblick", "Kiefernhain" }, RestAreasOnMap(app, 2).OrderBy(n => n));

            Filter(app, "Ohne Ausstattung", "Lkw-Parken");
            Assert.Equal(6, RestAreasOnMap(app, 6).Length);
        }

        #endregion

        #region -- Helpers --

        /// <summary>
        /// The start page, opened from the menu, on a device in St. Pölten.
        /// </summary>
        private static AppHost OpenStartPage()
        {
            var app = AppHost.Onboarded().With("device.latitude", 48.19).With("device.longitude", 15.62).With("ApplicationLanguage", "de").Start();
            app.Device.Tap("MenuPage");
            app.ShowWhen("link: Rastplätze");
            app.Device.Tap("Rastplätze");
            app.ShowWhen("[RestAreasStartPage]");
            return app;
        }

        private static AppHost OpenRoad()
        {
            var app = OpenStartPage();
            app.Device.Tap("Straßen");
            app.ShowWhen("A1 Wien – Salzburg");
            app.Device.Tap("A1 Wien – Salzburg");
            app.ShowWhen("Hügelblick");
            return app;
        }

        /// <summary>
        /// Opens the filter sheet, taps the items and confirms.
        /// </summary>
        private static void Filter(AppHost app, params string[] items)
        {
            // A sheet still sliding out after the last confirm is waited out before it is opened
            // again.
            app.ShowWhenGone("link: Defibrillator");
            for (var i = 0; i < 3 && !app.Device.Show().Contains("link: Defibrillator"); i++)
            {
                app.Device.Tap("AbsoluteLayout");
                app.ShowWhen("link: Defibrillator", 5);
            }
            foreach (var item in items)
            {
                Assert.True(app.Device.Tap(item));
            }
            var confirm = app.Device.Show().Split('\n').Where(l => l.TrimEnd().EndsWith("] tappable: CustomImage")).ElementAt(1);
            app.Device.Tap(confirm.Substring(1, confirm.IndexOf(']') - 1));
        }

        /// <summary>
        /// The rest areas the close-by map was handed, once there are <paramref name="count"/> (or
        /// another number after fifteen seconds).
        /// </summary>
        private static string[] RestAreasOnMap(AppHost app, int count)
        {
            string[] names = null;
            app.Until(() =>
            {
                HeadlessDevice.Main.InvokeAsync(() =>
                {
                    var model = AppHost.Descendants(Screen.VisiblePage()).Select(e => e.BindingContext).OfType<RestAreasCloseByPageViewModel>().First();
                    names = model.PinsSource.Select(p => p.Model).OfType<ParkingInfoModel>().Select(m => m.Name).ToArray();
                }).Wait();
                return names.Length == count;
            }, 15);
            return names;
        }

        #endregion
    }
}
