using System.Collections.Generic;
using System.Linq;
using BRIDATOR.FENREVO.Unterwegs.ChargingStationModule.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Prism.Ioc;
using Xunit;

namespace BRIDATOR.FENREVO.Unterwegs.Tests
{
    /// <summary>
    /// The charging stations (006): the map with its filter and the details a pin opens. No menu entry
    /// or link of the app leads to the map, so it is opened under its page name.
    /// </summary>
    public class ChargingTests
    {
        [Fact]
        public void ChargingMap_ShowsTheNearbyStation_AndTheFilterNarrowsIt()
        {
            using var app = OpenChargingMap();
            var model = (ChargingStationMainPageViewModel)app.ViewModel;
            Assert.Equal(5, Stations(model).Count);

            app.Device.Tap("IconButtonBase");
            app.ShowWhen("50 kW and more");
            app.Device.Tap("50 kW and more");
            TapBefore(app, "label: Connector type");

            Assert.Contains("No charging stations available.", app.ShowWhen("No charging stations available."));
            Assert.DoesNotContain("Ladestation Wien-Erdberg", Stations(model));
            Assert.Equal(4, Stations(model).Count);
        }

        [Fact]
        public void ChargingStationPin_OpensDetails()
        {
            using var app = OpenChargingMap();

            app.Device.Tap("EChargingStation");
            var screen = app.ShowWhen("Stadtstrom Beispiel AG");

            Assert.Contains("[ChargingStationDetailsPage]", screen);
            Assert.Contains("label: Mon–Sat 6am–10pm", screen);
            Assert.Contains("label: Type 2 (CTYPE2)", screen);
            Assert.Contains("label: 22 kW", screen);
            Assert.Contains("link: -", screen);
            app.Device.Tap("Erdbergstraße 200, 1030 Wien");
            Assert.Equal("Erdbergstraße 200, 1030 Wien", Xamarin.Essentials.Clipboard.GetTextAsync().Result);
        }

        [Fact]
        public void PlugPowerAndOtherFilters_MatchTheConnectorCodesAndFlags()
        {
            using var app = OpenChargingMap();
            var model = (ChargingStationMainPageViewModel)app.ViewModel;

            Assert.Equal(new[] { "Ladepark Hügelblick", "Ladestation Flughafen", "Ladestation Wien-Erdberg" }, Confirm(app, model, "Type2"));
            Assert.Equal(new[] { "Ladepunkt Rosenheim" }, Confirm(app, model, "Schuko"));
            Assert.Equal(new[] { "Ladepark Hügelblick", "Ladestation Flughafen" }, Confirm(app, model, "CCS_Type2", "FreeParking", "RenewableEnergy"));
            Assert.Equal(5, Confirm(app, model, "ChargerPower22Plus").Count);
            Assert.Empty(Confirm(app, model, "Schuko", "ChargerPower50Plus", "FreeParking"));
        }

        [Fact]
        public void StationDownload_KeepsThePoints_AndClosestStationsFollowRadiusAndFilter()
        {
            using var app = OpenChargingMap();
            var manager = ContainerLocator.Container.Resolve<IEChargingStationManager>();
            var vienna = new LocationModel { Latitude = 48.2082, Longitude = 16.3738 };

            var erdberg = manager.GetEChargingStationsFromCacheAsync().Result.Single(s => s.Label == "Ladestation Wien-Erdberg");
            var points = erdberg.ChargingPoints.ToList();
            Assert.Equal("App|RFID|Kreditkarte", points[0].AuthenticationMode);
            Assert.Contains("poi_id=cs-5-0", points[0].PriceLink);
            Assert.Null(points[1].PriceLink);

            Assert.Equal(new[] { "Ladestation Wien-Erdberg", "Ladestation Flughafen" }, manager.GetClosestEChargingStationsAsync(vienna).Result.Select(s => s.Label));
            Assert.Equal(new[] { "Ladestation Wien-Erdberg" }, manager.GetClosestEChargingStationsAsync(vienna, 10000).Result.Select(s => s.Label));
            var freeParking = new Common.Implementations.QueryBuilder<EChargingStationModel>();
            freeParking.And("free", s => s.FreeParking);
            Assert.Equal(new[] { "Ladestation Flughafen" }, manager.GetClosestEChargingStationsAsync(vienna, 0, freeParking).Result.Select(s => s.Label));
        }

        /// <summary>
        /// Opens the map from the menu, once its nearby station is on the map.
        /// </summary>
        private static AppHost OpenChargingMap()
        {
            var app = AppHost.English().Start();
            app.Device.Tap("MenuPage");
            app.ShowWhen("link: Charging stations");
            app.Device.Tap("Charging stations");
            app.ShowWhen("pin: EChargingStation", 10);
            return app;
        }

        /// <summary>
        /// Taps the element listed just before the line holding <paramref name="text"/> (the filter's confirm mark).
        /// </summary>
        private static void TapBefore(AppHost app, string text)
        {
            var line = app.Device.Show().Split('\n').First(l => l.Contains(text));
            app.Device.Tap((int.Parse(line.Substring(1, line.IndexOf(']') - 1)) - 1).ToString());
        }

        /// <summary>
        /// Selects exactly the filter items with these keys, confirms, and gives the stations on the map.
        /// </summary>
        private static List<string> Confirm(AppHost app, ChargingStationMainPageViewModel model, params string[] keys)
        {
            app.ConfirmFilter(model, keys);
            return Stations(model);
        }

        private static List<string> Stations(ChargingStationMainPageViewModel model)
        {
            return model.PinsSource.Select(p => p.Model).OfType<EChargingStationModel>().Select(s => s.Label).OrderBy(n => n).ToList();
        }
    }
}
