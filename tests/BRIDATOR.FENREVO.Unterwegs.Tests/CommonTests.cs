using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Database;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.Headless;
using Prism.Ioc;
using Xunit;

namespace BRIDATOR.FENREVO.Unterwegs.Tests
{
    /// <summary>
    /// The Common jobs (start, Home, menu, tabs, shop, address selection, map) as a user meets them.
    /// </summary>
    public class CommonTests
    {
        [Fact]
        public void Start_FillsTheDatabaseWithTheRoadsAndWebcamsTheBackendServed()
        {
            using var app = German().Start();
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
            using var app = German().Start();

            var screen = app.ShowWhen("Keine Produkte vorhanden.");

            Assert.Contains("label: Routen", screen);
            Assert.Contains("Noch keine Routen angelegt.", screen);
            Assert.Contains("label: Produkte", screen);
            Assert.Contains("Keine Produkte vorhanden.", screen);
            Until(app, _ => Resolve<IApplicationStateManager>().GetState("Main") == ApplicationMachineState.InIdle);
        }

        [Fact]
        public void Menu_EntriesOpenTheirPageAndTab_AndBackReturnsToTheMenu()
        {
            using var app = German().Start();
            app.Device.Tap("MenuPage");

            Assert.True(app.Device.Tap("Vignette und Maut"));
            Assert.Contains("[VignetteAndTollDetailsPage]", app.ShowWhen("[VignetteAndTollDetailsPage]"));
            app.Device.Back();
            Assert.Contains("tab: MenuPage *", app.ShowWhen("[MenuPage]"));

            app.Device.Tap("Verkehrsmeldungen");
            Assert.Contains("tab: Verkehr *", app.ShowWhen("tab: Verkehr *"));
        }

        [Fact]
        public void ShopTab_ShowsTheWebshopInTheAppsLanguage()
        {
            using var app = German().Start();

            app.Device.Tap("Shop");

            Assert.Contains("tab: Shop *", app.ShowWhen("tab: Shop *"));
            Assert.Equal("https://shop.motorway-operator.example/de", ((ShopPageViewModel)app.ViewModel).DiviShopUrl);
        }

        [Fact]
        public void AddressSelection_SuggestsAddresses_AndHandsTheChosenOneBack()
        {
            using var app = German().Start();
            app.ShowWhen("Verkehrsabfrage starten");

            app.Device.Tap("Verkehrsabfrage starten ()");
            app.ShowWhen("[AddressSelectionPage]");
            app.Device.Type("0", "Linz");
            app.ShowWhen("Hauptplatz 1, 4020 Linz");
            app.Device.Tap("Hauptplatz 1, 4020 Linz");

            var screen = app.ShowWhen("entry: Hauptplatz 1, 4020 Linz");
            Assert.Contains("[RouteInformationDetailsPage]", screen);
            Assert.Contains("entry: Hauptplatz 1, 4020 Linz", screen);
        }

        [Fact]
        public void Map_ShowsThePinsAround_AndAPinOpensItsDetails()
        {
            using var app = German(48.12, 16.545).Start();

            OpenMap(app);
            Assert.Contains("pin: Webcamera", app.ShowWhen("pin: Webcamera"));
            app.Device.Tap("Webcamera");

            Assert.Contains("[WebcamDetailsPage]", app.ShowWhen("[WebcamDetailsPage]"));
        }

        [Fact]
        public void MapFilter_HidesALayer()
        {
            using var app = German(48.12, 16.545).Start();
            OpenMap(app);
            app.ShowWhen("pin: Webcamera");

            app.Device.Tap("RoundedButton");
            app.ShowWhen("link: Webcams");
            app.Device.Tap("Webcams");

            Until(app, screen => !screen.Contains("pin: Webcamera"));
            Assert.False(((MapPageViewModel)app.ViewModel).MapFilters.ShowWebcams);
        }

        [Fact]
        public void MapFilters_AreStored_AndTheNextMapUsesThem()
        {
            using var app = German(48.12, 16.545).Start();
            OpenMap(app);
            app.ShowWhen("pin: Webcamera");
            app.Device.Tap("RoundedButton");
            app.ShowWhen("link: Webcams");
            app.Device.Tap("Webcams");
            app.Device.Tap("Ladestationen");
            Until(app, screen => !screen.Contains("pin: Webcamera"));
            app.Device.Back();
            app.ShowWhen("[HomePage]");

            OpenMap(app);

            var stored = Resolve<IUserInfoDbService>().GetMapFilters().Result;
            Assert.False(stored.ShowWebcams);
            Assert.True(stored.ShowChargingStations && stored.ShowRestAreas);
            var filters = ((MapPageViewModel)app.ViewModel).MapFilters;
            Assert.False(filters.ShowWebcams);
            Assert.True(filters.ShowChargingStations);
        }

        [Fact]
        public void Home_RefreshesAllBlocksAgain_WhenTheMainStateAsksForIt()
        {
            using var app = German().Start();
            var states = Resolve<IApplicationStateManager>();
            Until(app, _ => states.GetState("Main") == ApplicationMachineState.InIdle);

            states.Fire(ApplicationStateTrigger.LanguageChanged);
            Assert.Equal(ApplicationMachineState.RefreshRequired, states.GetState("Main"));
            app.Device.Tap("Shop");
            app.Device.Tap("Start");

            Until(app, _ => states.GetState("Main") == ApplicationMachineState.InIdle);
        }

        [Fact]
        public void Roads_AreAskedWithTheStoredToken_SoAnUnchangedListIsNotSentAgain()
        {
            using var app = German().Start();
            var state = Resolve<IBootstrapper>().AppInitState;
            Until(app, _ => state.RoadsInitialized);
            var odo = Resolve<BackendServices>().Odo;

            var withToken = odo.GetRoadsAsync(true).Result;
            var withoutToken = odo.GetRoadsAsync(false).Result;

            Assert.Equal(HttpStatusCode.NotModified, withToken.StatusCode);
            Assert.Equal(Served("roads", "road_id").Count(), withoutToken.Data.Count);
        }

        [Fact]
        public void AddressSelection_AsksForSuggestionsOnlyFromThreeCharacters()
        {
            using var app = German().Start();
            app.ShowWhen("Verkehrsabfrage starten");
            app.Device.Tap("Verkehrsabfrage starten ()");
            app.ShowWhen("[AddressSelectionPage]");

            app.Device.Type("0", "Li");
            app.Device.Wait(TimeSpan.FromSeconds(1));
            Assert.DoesNotContain("Linz", app.Device.Show().Replace("entry: Li", ""));
            var model = (AddressSelectionPageViewModel)app.ViewModel;
            Assert.False(model.HasElements);

            app.Device.Type("0", "Lin");
            Assert.Contains("link: A1 Linz", app.ShowWhen("A1 Linz"));
        }

        /// <summary>
        /// A device whose onboarding is done, set to German, at the given place.
        /// </summary>
        private static AppHost German(double latitude = 48.2082, double longitude = 16.3738)
        {
            var host = new AppHost().With("OnboardingDone", true).With("device.latitude", latitude).With("device.longitude", longitude);
            Xamarin.Essentials.Preferences.Set("ApplicationLanguage", "de");
            return host;
        }

        private static T Resolve<T>() => ContainerLocator.Container.Resolve<T>();

        /// <summary>
        /// Opens the map page as the close-by block does.
        /// </summary>
        private static void OpenMap(AppHost app)
        {
            HeadlessDevice.Main.InvokeAsync(() => Resolve<INavigationServiceProxy>().NavigateAsync("Map")).Wait();
            app.ShowWhen("[MapPage]");
        }

        /// <summary>
        /// Waits until the condition holds on the screen, and fails when it never does.
        /// </summary>
        private static void Until(AppHost app, Func<string, bool> condition, double seconds = 15)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition(app.Device.Show()))
            {
                Assert.True(DateTime.UtcNow < until, "The condition did not come true in time:\n" + app.Device.Show());
                app.Device.Wait(TimeSpan.FromMilliseconds(250));
            }
        }

        /// <summary>
        /// The values of the field in the backend's answer for the Odo list.
        /// </summary>
        private static string[] Served(string list, string field)
        {
            using var client = new HttpClient();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("unterwegs:unterwegs")));
            var json = client.GetStringAsync($"{AppHost.BackendUrl}/odo/resource/001/json/{list}?language=de").Result;
            return JsonDocument.Parse(json).RootElement.EnumerateArray().Select(item => item.GetProperty(field).ToString()).ToArray();
        }
    }
}
