using System;
using System.Collections.Generic;
using System.Linq;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule.ViewModels;
using Prism.Ioc;
using Xunit;

namespace BRIDATOR.FENREVO.Unterwegs.Tests
{
    /// <summary>
    /// The points of sale (016): the map the road-info page's "GO-Box sales" link opens, its filter and
    /// search box, and the details a pin opens.
    /// </summary>
    public class SalesLocationTests
    {
        [Fact]
        public void GoBoxLink_OpensMapWithOnlyGoFilter_AndSearchBoxRecentresIt()
        {
            using var app = OpenSalesMap();
            var model = (SalesLocationStartPageViewModel)app.ViewModel;

            Assert.Equal(new[] { "SalesLocationFilterGo" }, model.FilterItems.Where(i => i.IsSelected).Select(i => i.TranslationKey));
            Assert.Equal(new[] { "Verkaufsstelle Graz Süd", "Verkaufsstelle Wien Nord" }, Names(model));
            Assert.Contains("link: Your location", app.Device.Show());

            app.Device.Tap("Your location");
            app.ShowWhen("Choose destination");
            app.Device.Type("0", "Graz");
            app.ShowWhen("Hauptplatz 1, 8010 Graz");
            app.Device.Tap("Hauptplatz 1, 8010 Graz");

            Assert.Contains("link: Hauptplatz 1, 8010 Graz", app.ShowWhen("link: Hauptplatz 1, 8010 Graz"));
            Assert.Equal(47.0711, model.Position.Value.Latitude, 3);
        }

        [Fact]
        public void SalesLocationPin_OpensDetails()
        {
            using var app = OpenSalesMap();

            app.Device.Tap("Sales location");
            var screen = app.ShowWhen("Verkaufsstelle Wien Nord");

            Assert.Contains("[SalesLocationDetailsPage]", screen);
            Assert.Contains("Brünner Straße 10, 1210 Wien", screen);
            Assert.Contains("Tel.: +43 1 555 020", screen);
            Assert.Contains("label: Digital vignette", screen);
            Assert.Contains("label: GO toll", screen);
            app.Device.Tap("Brünner Straße 10, 1210 Wien");
            Assert.Equal("Brünner Straße 10, 1210 Wien", Xamarin.Essentials.Clipboard.GetTextAsync().Result);
        }

        [Fact]
        public void Filter_CombinesProductsAndBorderCrossingsFromTheRegionIds()
        {
            using var app = OpenSalesMap();
            var model = (SalesLocationStartPageViewModel)app.ViewModel;

            Assert.Equal(new[] { "Verkaufsstelle Wien Nord" }, Confirm(app, model, "SalesLocationFilterGo", "SalesLocationFilterNickelsdorf"));
            Assert.Equal(new[] { "Verkaufsstelle Rosenheim" }, Confirm(app, model, "SalesLocationFilterBrenner"));
            Assert.Empty(Confirm(app, model, "SalesLocationFilterNickelsdorf", "SalesLocationFilterSpielfeld"));
            Assert.Equal(5, Confirm(app, model).Count);
        }

        [Fact]
        public void SalesLocationsFilter_LimitsByRadiusCountAndOrder_AndCachesEachResult()
        {
            using var app = AppHost.Onboarded().Start();
            var filter = ContainerLocator.Container.Resolve<ISalesLocationsFilter>();
            app.Until(() => filter.GetAsync("all", 0, 0).Result.Any());

            // From Stephansplatz: Wien Nord lies 8 km away, Wien Süd 10 km; from Salzburg, Rosenheim
            // (67 km) is more than 0.4° of longitude away and never measured.
            var ordered = filter.GetAsync("ordered", 48.2085, 16.3721, null, null, null, true).Result.Select(s => s.PosName).ToList();
            var nearest = filter.GetAsync("nearest", 48.2085, 16.3721, 1, null, null, true).Result.Select(s => s.PosName).ToList();
            var close = filter.GetAsync("close", 48.2085, 16.3721, null, null, 10000).Result.Select(s => s.PosName);
            var salzburg = filter.GetAsync("salzburg", 47.8131, 13.0456, null, null, null, true).Result.Select(s => s.PosName);

            Assert.Equal(new[] { "Verkaufsstelle Wien Nord", "Verkaufsstelle Wien Süd" }, ordered);
            Assert.Equal(new[] { "Verkaufsstelle Wien Nord" }, nearest);
            Assert.Equal(new[] { "Verkaufsstelle Wien Nord" }, close);
            Assert.Equal(new[] { "Verkaufsstelle Salzburg Grenze" }, salzburg);
            Assert.Equal(ordered, filter.GetFromCacheAsync("ordered").Select(s => s.PosName));
            Assert.Null(filter.GetAsync("", 47.8131, 13.0456).Result);
        }

        /// <summary>
        /// Menu, "Vignette and toll", vehicles over 3.5 t, "GO-Box sales": the sales map with its pins.
        /// </summary>
        private static AppHost OpenSalesMap()
        {
            var app = AppHost.English().Start();
            app.Device.Tap("MenuPage");
            app.Device.Tap("Vignette and toll");
            app.ShowWhen("Vehicle over 3.5 t");
            app.Device.Tap("Vehicle over 3.5 t");
            app.Device.Tap("GO-Box sales");
            app.ShowWhen("pin: Sales location", 10);
            return app;
        }

        /// <summary>
        /// Selects exactly the filter items with these keys, confirms, and gives the names on the map.
        /// </summary>
        private static List<string> Confirm(AppHost app, SalesLocationStartPageViewModel model, params string[] keys)
        {
            app.ConfirmFilter(model, keys);
            return Names(model);
        }

        private static List<string> Names(SalesLocationStartPageViewModel model)
        {
            return model.PinsSource.Select(p => p.Model).OfType<SalesLocationModel>().Select(s => s.PosName).OrderBy(n => n).ToList();
        }
    }
}
