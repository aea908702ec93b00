using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.Headless;
using Microsoft.EntityFrameworkCore;
using Prism.Ioc;
using Prism.Navigation;
using Xunit;

namespace BRIDATOR.FENREVO.Unterwegs.Tests
{
    /// <summary>
    /// The Common jobs (start, Home, menu, tabs, shop, address selection, map) as a user meets them,
    /// and the rules they rest on.
    /// </summary>
    public class CommonTests
    {
        [Fact]
        public void Start_FillsTheDatabaseWithTheRoadsAndWebcamsTheBackendServed()
        {
            using var app = AppHost.English().Start();
            var state = Resolve<IBootstrapper>().AppInitState;
            Until(app, _ => state.ParkAndDriveInitialized);

            var roads = Resolve<IRoadsDbService>().GetAsync().Result.Select(r => r.ExternalId.ToString());
            var webcams = Resolve<IWebCameraDbService>().GetAsync().Result.Select(w => w.WcsId);

            Assert.Equal(Served("roads", "road_id").OrderBy(x => x), roads.OrderBy(x => x));
            Assert.Equal(Served("webcams", "wcs_id").OrderBy(x => x), webcams.OrderBy(x => x));
        }

        [Fact]
        public void Home_ShowsItsBlocks_AndRunsTheBlockChainToTheEnd()
        {
            using var app = AppHost.English().Start();

            var screen = app.ShowWhen("No products.");

            Assert.Contains("label: Routes", screen);
            Assert.Contains("No routes yet.", screen);
            Assert.Contains("label: Products", screen);
            Until(app, _ => Resolve<IApplicationStateManager>().GetState("Main") == ApplicationMachineState.InIdle);
        }

        [Fact]
        public void Menu_EntriesOpenTheirPageAndTab_AndBackReturnsToTheMenu()
        {
            using var app = AppHost.English().Start();
            app.Device.Tap("MenuPage");

            Assert.True(app.Device.Tap("Vignette and toll"));
            Assert.Contains("[VignetteAndTollDetailsPage]", app.ShowWhen("[VignetteAndTollDetailsPage]"));
            app.Device.Back();
            Assert.Contains("tab: MenuPage *", app.ShowWhen("[MenuPage]"));

            app.Device.Tap("Traffic messages");
            Assert.Contains("tab: Traffic *", app.ShowWhen("tab: Traffic *"));
        }

        [Fact]
        public void ShopTab_ShowsTheWebshopInTheAppsLanguage()
        {
            using var app = AppHost.English().Start();

            app.Device.Tap("Shop");

            Assert.Contains("tab: Shop *", app.ShowWhen("tab: Shop *"));
            Assert.Equal("https://shop.motorway-operator.example/en", ((ShopPageViewModel)app.ViewModel).DiviShopUrl);
        }

        [Fact]
        public void Map_ShowsThePinsAround_AndAPinOpensItsDetails()
        {
            using var app = NearTheAirport().Start();

            app.OpenMap();
            Assert.Contains("pin: Webcamera", app.ShowWhen("pin: Webcamera"));
            app.Device.Tap("Webcamera");

            Assert.Contains("[WebcamDetailsPage]", app.ShowWhen("[WebcamDetailsPage]"));
        }

        [Fact]
        public void MapFilters_HideTheirLayer_AreStored_AndTheNextMapUsesThem()
        {
            using var app = NearTheAirport().Start();
            app.OpenMap();
            app.ShowWhen("pin: Webcamera");
            app.Device.Tap("RoundedButton");
            app.ShowWhen("link: Webcams");
            app.Device.Tap("Webcams");
            Assert.True(app.Device.Tap("Charging stations"));
            Until(app, screen => !screen.Contains("pin: Webcamera"));
            Until(app, _ => Resolve<IUserInfoDbService>().GetMapFilters().Result is { ShowWebcams: false, ShowChargingStations: true });
            app.Device.Back();
            app.ShowWhen("[HomePage]");

            app.OpenMap();

            var stored = Resolve<IUserInfoDbService>().GetMapFilters().Result;
            Assert.False(stored.ShowWebcams);
            Assert.True(stored.ShowChargingStations && stored.ShowRestAreas);
            var filters = ((MapPageViewModel)app.ViewModel).MapFilters;
            Assert.False(filters.ShowWebcams);
            Assert.True(filters.ShowChargingStations);
        }

        [Fact]
        public void Map_ForAPointOfInterest_ShowsOnlyItsKind_AndItsPinLeadsBack()
        {
            using var app = NearTheAirport().Start();
            Until(app, _ => Resolve<IBootstrapper>().AppInitState.ParkAndDriveInitialized);
            var webcam = Resolve<IWebCamManager>().GetAllWebCamsFromCacheAsync().Result.First(w => w.WcsId == "cam-a4-airport");

            HeadlessDevice.Main.InvokeAsync(() => Resolve<INavigationServiceProxy>().NavigateAsync("Map", new NavigationParameters { { "PointOfInterest", webcam } })).Wait();

            var screen = app.ShowWhen("pin: Webcamera");
            Assert.DoesNotContain("RoundedButton", screen);
            var filters = ((MapPageViewModel)app.ViewModel).MapFilters;
            Assert.True(filters.ShowWebcams);
            Assert.False(filters.ShowRestAreas || filters.ShowTrafficMessages || filters.ShowConstructionSites || filters.ShowChargingStations);
            app.Device.Tap("Webcamera");
            Assert.Contains("[HomePage]", app.ShowWhen("[HomePage]"));
        }

        [Fact]
        public void Home_RefreshesAllBlocksAgain_WhenTheLanguageChanges()
        {
            using var app = AppHost.English().Start();
            var states = Resolve<IApplicationStateManager>();
            Until(app, _ => states.GetState("Main") == ApplicationMachineState.InIdle);
            var languages = Resolve<ILanguageService>();

            HeadlessDevice.Main.InvokeAsync(() => languages.SetCurrentLanguage(languages.SupportedLanguageCodes.IndexOf("de"))).Wait();

            Assert.Equal(ApplicationMachineState.RefreshRequired, states.GetState("Main"));
            var screen = app.ShowWhen("== Start [HomePage]");
            Assert.Contains("label: Routen", screen);
            app.Device.Tap("Shop");
            app.Device.Tap("Start");
            Until(app, _ => states.GetState("Main") == ApplicationMachineState.InIdle);
        }

        [Fact]
        public async System.Threading.Tasks.Task Lists_AreAskedWithTheStoredToken_SoAnUnchangedListIsNotSentAgain_AndTheStoredRowsStay()
        {
            using var app = AppHost.English().Start();
            var state = Resolve<IBootstrapper>().AppInitState;
            Until(app, _ => state.RoadsInitialized);
            var odo = Resolve<BackendServices>().Odo;
            var sites = Resolve<IConstructionSitesManager>();

            var withToken = await odo.GetRoadsAsync(true);
            var withoutToken = await odo.GetRoadsAsync(false);
            var stored = (await sites.GetConstructionSitesAsync()).Select(s => s.KmFrom).OrderBy(km => km).ToList();
            var unchanged = await odo.GetConstructionSitesAsync(true);
            var kept = (await sites.GetConstructionSitesAsync()).Select(s => s.KmFrom).OrderBy(km => km);

            Assert.Equal(HttpStatusCode.NotModified, withToken.StatusCode);
            Assert.Equal(Served("roads", "road_id").Length, withoutToken.Data.Count);
            Assert.Equal(HttpStatusCode.NotModified, unchanged.StatusCode);
            Assert.NotEmpty(stored);
            Assert.Equal(stored, kept);
        }

        [Fact]
        public void AddressSelection_AsksForSuggestionsOnlyFromThreeCharacters()
        {
            using var app = AppHost.English().Start();
            OpenAddressSelection(app);

            app.Device.Type("0", "Li");
            app.Device.Wait(TimeSpan.FromSeconds(1));
            Assert.DoesNotContain("Linz", app.Device.Show());
            Assert.False(((AddressSelectionPageViewModel)app.ViewModel).HasElements);

            app.Device.Type("0", "Lin");
            Assert.Contains("link: A1 Linz", app.ShowWhen("A1 Linz"));
        }

        [Fact]
        public void SearchEngine_KeepsWhatEveryCriterionAccepts_AndAReplacedOrRemovedCriterionCounts()
        {
            using var app = AppHost.English().Start();
            Until(app, _ => Resolve<IBootstrapper>().AppInitState.WebCamsInitialized);
            var webcams = Resolve<IWebCameraDbService>().GetAsync().Result;
            var engine = Resolve<ISearchEngine<WebCamModel>>();
            var query = new QueryBuilder<WebCamModel>().And("road", w => w.RoadExternalId == 1).And("place", w => w.WcsId.EndsWith("linz"));

            Assert.Equal(new[] { "cam-a1-linz" }, engine.Execute(query, webcams).Select(w => w.WcsId));
            query.And("road", w => w.RoadExternalId == 2);
            Assert.Empty(engine.Execute(query, webcams));
            query.Remove("place").And("road", w => w.RoadExternalId == 1);
            Assert.Equal(new[] { "cam-a1-linz", "cam-a1-salzburg" }, engine.Execute(query, webcams).Select(w => w.WcsId).OrderBy(id => id));
            query.Remove("road");
            Assert.Equal(webcams.Count, engine.Execute(query, webcams).Count());
        }

        [Fact]
        public void Database_MigratedAtTheStart_HoldsTheWholeModel_AndAnotherMigrationKeepsTheRows()
        {
            using var app = AppHost.English().Start();
            Until(app, _ => Resolve<IBootstrapper>().AppInitState.RoadsInitialized);
            using var context = Resolve<CommonLibraries.Database.Interfaces.IDbContextFactory<CommonDbContext>>().Create();

            context.Database.MigrateAsync().Wait();

            Assert.Empty(context.Database.GetPendingMigrations());
            Assert.False(context.Database.HasPendingModelChanges());
            var tables = context.Database.SqlQuery<string>($"SELECT name AS Value FROM sqlite_master WHERE type = {"table"}").ToHashSet();
            Assert.Subset(tables, context.Model.GetEntityTypes().Select(e => e.GetTableName()).ToHashSet());
            Assert.Equal(Served("roads", "road_id").Length, context.Roads.Count());
        }

        /// <summary>
        /// A device whose onboarding is done, standing near the airport's webcam.
        /// </summary>
        private static AppHost NearTheAirport()
        {
            return new AppHost().With("OnboardingDone", true).With("ApplicationLanguage", "en").With("device.latitude", 48.12).With("device.longitude", 16.545);
        }

        private static T Resolve<T>() => ContainerLocator.Container.Resolve<T>();

        /// <summary>
        /// Home's traffic query field opens the address selection.
        /// </summary>
        private static void OpenAddressSelection(AppHost app)
        {
            app.ShowWhen("Start traffic query");
            app.Device.Tap("Start traffic query ()");
            app.ShowWhen("[AddressSelectionPage]");
        }

        /// <summary>
        /// Waits until the condition holds on the screen, and fails when it never does.
        /// </summary>
        private static void Until(AppHost app, Func<string, bool> condition, double seconds = 15)
        {
            Assert.True(app.Until(() => condition(app.Device.Show()), seconds), "The condition did not come true in time:\n" + app.Device.Show());
        }

        /// <summary>
        /// The values of the field in the backend's answer for the Odo list.
        /// </summary>
        private static string[] Served(string list, string field)
        {
            using var client = new HttpClient();
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes("unterwegs:unterwegs")));
            var json = client.GetStringAsync($"{AppHost.BackendUrl}/odo/resource/001/json/{list}?language=en").Result;
            return JsonDocument.Parse(json).RootElement.EnumerateArray().Select(item => item.GetProperty(field).ToString()).ToArray();
        }
    }
}
