using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.PushNotificaitons;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.Headless;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Essentials.Interfaces;
using Xunit;

namespace BRIDATOR.FENREVO.Unterwegs.Tests
{
    /// <summary>
    /// Routes and directions: the Home block "Routes", route details and the traffic query, adding
    /// and editing routes (addresses or junctions, the notification step), the notification settings,
    /// all routes and the route planner.
    /// </summary>
    public class DirectionTests
    {
        private static readonly DestinationModel Vienna = Place("place-1", "Stephansplatz 1, 1010 Wien", 48.2085, 16.3721);
        private static readonly DestinationModel Linz = Place("place-4", "Hauptplatz 1, 4020 Linz", 48.3059, 14.2862);
        private static readonly DestinationModel Graz = Place("place-3", "Hauptplatz 1, 8010 Graz", 47.0711, 15.4383);

        #region -- Jobs --

        [Fact]
        public void RoutesBlock_ShowsACardPerSavedRoute_WithTimeAndDelay_AndOpensItsDetails()
        {
            using var app = Start();
            SaveRoute(Vienna, Linz);
            SaveRoute(Vienna, Graz);
            ReturnToHome(app);

            var home = app.ShowWhen(s => Regex.Matches(s, @"link: 0[1-9]:\d\d").Count == 2, 30);
            Assert.Contains("link: Hauptplatz 1, 4020 Linz", home);
            Assert.Contains("link: Hauptplatz 1, 8010 Graz", home);
            Assert.Contains("link: 15 min", home);
            Assert.Contains("Keine weiteren Verzögerungen.", home);

            app.Device.Tap(Regex.Match(home, @"0[1-9]:\d\d").Value);
            var details = app.ShowWhen("Navigation starten", 20);
            Assert.Contains("== Routendetails [RouteInformationDetailsPage]", details);
            Assert.Contains("button: Bearbeiten", details);
        }

        [Fact]
        public void TrafficQuery_FromHome_ShowsTheTripAlongTheRoad_AndAMessagePinOpensItsMessage()
        {
            using var app = Start(electricVehicle: true);
            app.Device.Tap(Index(app.ShowWhen("Verkehrsabfrage starten"), "entry: Verkehrsabfrage starten"));
            app.ShowWhen("[AddressSelectionPage]");
            Pick(app, "Linz", "Hauptplatz 1, 4020 Linz");

            var details = app.ShowWhen("Gut zu wissen", 30);
            Assert.Contains("== Verkehrsabfrage [RouteInformationDetailsPage]", details);
            Assert.Contains("entry: Ihr Standort", details);
            Assert.Contains("Schnellste Route, trotz 15 min Verzögerung", details);
            Assert.Contains("label: Webcams", details);
            Assert.Contains("label: Rastplätze", details);
            Assert.Contains("label: Ladestationen", details);
            Assert.Contains("Für diese Route brauchen Sie eine Vignette.", details);

            app.Device.Tap(Regex.Match(details, @"\[(\d+)\] pin: -?\d+\s*$", RegexOptions.Multiline).Groups[1].Value);
            Assert.Contains("Stau vor dem Knoten Linz", app.ShowWhen("Stau vor dem Knoten Linz"));
        }

        [Fact]
        public void AddRoute_ByAddresses_WithANotification_IsSavedAndShownOnHome()
        {
            using var app = Start();
            app.Device.Tap(Index(app.ShowWhen("Route anlegen"), "link: Route anlegen"));
            ChooseEnd(app, "(Start wählen)", "Stephansplatz", "Stephansplatz 1, 1010 Wien");
            ChooseEnd(app, "(Ziel wählen)", "Linz", "Hauptplatz 1, 4020 Linz");
            app.ShowWhen("button: Weiter", 20);
            app.Device.Tap("Weiter");
            app.ShowWhen("[RouteNotificationConfigurationPage]");
            app.Device.Tap("Benachrichtigung");

            var sheet = app.ShowWhen("label: So");
            app.Device.Tap(Index(sheet, "checkbox", 5));
            app.Device.Tap(Index(sheet, "checkbox", 6));
            app.Device.Tap("Speichern");
            app.ShowWhen("link: Mo-Fr");
            app.Device.Tap("Route speichern");

            var home = app.ShowWhen(s => s.Contains("[HomePage]") && s.Contains("Mo, Di, Mi, Do, Fr Ganztägig"), 30);
            Assert.Contains("link: Hauptplatz 1, 4020 Linz", home);
            Assert.Contains("Mo, Di, Mi, Do, Fr Ganztägig", home);
        }

        [Fact]
        public async Task AddRoute_SignedIn_ToANewAddress_PutsTheAddressAndTheRouteOnTheAccount()
        {
            using var app = Start();
            Assert.True(await ContainerLocator.Container.Resolve<ICiviManager>().LoginThroughBrowserAsync());
            app.Device.Tap("MenuPage");
            app.Device.Tap(Index(app.ShowWhen("link: Benachrichtigung"), "link: Benachrichtigung"));
            app.Device.Tap(Index(app.ShowWhen("button: Route hinzufügen"), "button: Route hinzufügen"));
            app.Device.Tap(Index(app.ShowWhen("button: Stephansplatz 1, 1010 Wien"), "button: Stephansplatz 1, 1010 Wien"));
            ChooseEnd(app, "(Ziel wählen)", "Salzburg", "Südtiroler Platz 1, 5020 Salzburg");
            SaveWithoutNotification(app);
            app.ShowWhen(s => s.Contains("[HomePage]") && s.Contains("link: Südtiroler Platz 1, 5020 Salzburg"), 30);

            var civi = ContainerLocator.Container.Resolve<BackendServices>().Civi;
            var token = await AccountTokenAsync();
            var salzburg = Assert.Single((await civi.GetDestinationsAsync(token)).Data, d => d.Address.Id == "place-2");
            Assert.Contains((await civi.GetRoutesAsync(token)).Data, r => r.LocationFinishId == salzburg.Id);
        }

        [Fact]
        public void NotificationSettings_FromTheMenu_EditAndDeleteWithUndo()
        {
            using var app = Start();
            WaitForPushRegistration(app);
            SaveRoute(Vienna, Linz, new RouteNotificationModel
            {
                Days = RouteDays.FullWeek,
                TimeTo = RouteNotificationModel.EndOfDayTimeSpan,
                DestinationFromLatitude = 48.2085,
                DestinationFromLongitude = 16.3721,
                DestinationToLatitude = 48.3059,
                DestinationToLongitude = 14.2862,
                RouteGipLinkIds = new List<string> { "gip-1-0-152" }
            });
            app.Device.Tap("MenuPage");
            app.Device.Tap(Index(app.ShowWhen("link: Benachrichtigung"), "link: Benachrichtigung"));

            var settings = app.ShowWhen("link: Mo-So", 20);
            Assert.Contains("link: Hauptplatz 1, 4020 Linz", settings);
            app.Device.Tap("Bearbeiten");
            var sheet = app.ShowWhen("label: So");
            app.Device.Tap(Index(sheet, "checkbox", 5));
            app.Device.Tap(Index(sheet, "checkbox", 6));
            app.Device.Tap("Speichern");
            app.ShowWhen("link: Mo-Fr", 20);
            app.Device.Tap("Löschen");
            Assert.Contains("Keine Benachrichtigung eingerichtet", app.ShowWhen("Änderungen verwerfen"));
            app.Device.Tap("Änderungen verwerfen");
            Assert.Contains("link: Mo-Fr", app.ShowWhen("link: Mo-Fr", 20));
        }

        [Fact]
        public void AllRoutes_FromTheBlocksShowAllLink_ListsEveryRouteWithItsTime()
        {
            using var app = Start();
            SaveRoute(Vienna, Linz);
            SaveRoute(Vienna, Graz);
            ReturnToHome(app);
            app.ShowWhen("link: Anzeigen", 20);
            app.Device.Tap("Anzeigen");

            var all = app.ShowWhen(s => s.Contains("[AllRoutesPage]") && Regex.Matches(s, @"link: 0[1-9]:\d\d").Count == 2, 30);
            Assert.Contains("== Routen [AllRoutesPage]", all);
            Assert.Contains("link: Hauptplatz 1, 4020 Linz", all);
            Assert.Contains("link: Hauptplatz 1, 8010 Graz", all);
        }

        [Fact]
        public void RoutePlanner_FromTheMenu_StartsThePlannerOfThisDevice_AndItsPageShowsTheWebPlanner()
        {
            using var app = Start();
            var printed = app.Printed(() =>
            {
                app.Device.Tap("MenuPage");
                app.Device.Tap(Index(app.ShowWhen("link: Routenplaner"), "link: Routenplaner"));
            }, "launch route planner library");

            Assert.Contains("launch route planner library", printed);
            HeadlessDevice.Main.InvokeAsync(() => ContainerLocator.Container.Resolve<INavigationService>().NavigateAsync("RoutePlannerPage"));
            app.ShowWhen("[RoutePlannerPage]");
            string shown = null;
            HeadlessDevice.Main.InvokeAsync(() => shown = (AppHost.Descendants(Screen.VisiblePage()).OfType<Xamarin.Forms.WebView>().Single().Source as Xamarin.Forms.UrlWebViewSource)?.Url).Wait();
            Assert.Equal(ContainerLocator.Container.Resolve<ISettings>().Global().RouteplanerUrl, shown);
        }

        #endregion

        #region -- Rules and branches --

        [Fact]
        public void AddRoute_ByJunctions_OffersOnlyTheOtherEndsRoad_AndPreviewsTheTrip()
        {
            using var app = Start();
            StartAJunctionRouteAtLinz(app);

            var junctions = app.ShowWhen("button: Salzburg Nord");
            Assert.DoesNotContain("button: Linz", junctions);
            Assert.DoesNotContain("button: A2", junctions);
            app.Device.Tap(Index(junctions, "button: Salzburg Nord"));
            var preview = app.ShowWhen("button: Weiter", 20);
            Assert.Contains("pin: Linz", preview);
            Assert.Contains("pin: Salzburg Nord", preview);
        }

        [Fact]
        public async Task EditRoute_FromItsDetails_ChangesAnEnd_AndCompletes_DroppingTheOldEndsPushDefinition()
        {
            using var app = Start();
            WaitForPushRegistration(app);
            SaveRoute(Vienna, Linz, WeekdayMorningNotification());
            var push = ContainerLocator.Container.Resolve<IPushNotificationsManager>();
            var oldEnds = RouteModel.Create();
            oldEnds.DestinationFrom = Vienna;
            oldEnds.DestinationTo = Linz;
            var oldDefinition = Assert.Single(await push.GetPushDefinitionsAsync(oldEnds)).RouteNotificationId;
            OpenEditOfTheRoute(app);

            app.Device.Tap(Index(app.Device.Show(), "(Ziel wählen)"));
            Assert.Contains("entry: Hauptplatz 1, 4020 Linz", app.ShowWhen("[AddressSelectionPage]"));
            Pick(app, "Graz", "Hauptplatz 1, 8010 Graz");
            app.ShowWhen("pin: Hauptplatz 1, 8010 Graz", 20);
            app.Device.Tap(Index(app.ShowWhen("button: Fertig", 20), "button: Fertig"));

            var home = app.ShowWhen(s => s.Contains("[HomePage]") && s.Contains("link: Hauptplatz 1, 8010 Graz"), 30);
            Assert.DoesNotContain("Hauptplatz 1, 4020 Linz", home);
            Assert.DoesNotContain(await push.GetPushDefinitionsAsync(oldEnds), d => d.RouteNotificationId == oldDefinition);
        }

        [Fact]
        public async Task EditRoute_SignedIn_ToANewAddress_KeepsTheRouteAndTheAddressIdThroughTheNextSync()
        {
            using var app = Start();
            Assert.True(await ContainerLocator.Container.Resolve<ICiviManager>().LoginThroughBrowserAsync());
            OpenEditOfTheRoute(app);
            app.Device.Tap(Index(app.Device.Show(), "(Ziel wählen)"));
            app.ShowWhen("[AddressSelectionPage]");
            Pick(app, "Graz", "Hauptplatz 1, 8010 Graz");
            app.ShowWhen("pin: Hauptplatz 1, 8010 Graz", 20);
            app.Device.Tap(Index(app.ShowWhen("button: Fertig", 20), "button: Fertig"));
            app.ShowWhen(s => s.Contains("[HomePage]") && s.Contains("link: Hauptplatz 1, 8010 Graz"), 30);
            ReturnToHome(app);
            app.ShowWhen(s => s.Contains("[HomePage]") && s.Contains("link: Hauptplatz 1, 8010 Graz"), 30);

            var route = Assert.Single(await ContainerLocator.Container.Resolve<IRouteManager>().GetRoutesAsync(), r => r.DestinationTo.LocationId == "place-3");
            var civi = ContainerLocator.Container.Resolve<BackendServices>().Civi;
            var token = await AccountTokenAsync();
            Assert.Equal(route.DestinationTo.ExternalId, Assert.Single((await civi.GetDestinationsAsync(token)).Data, d => d.Address.Id == "place-3").Id);
        }

        [Fact]
        public void DeleteRoute_FromItsConfiguration_IsUndoneFromTheSnackbar()
        {
            using var app = Start();
            SaveRoute(Vienna, Linz);
            OpenEditOfTheRoute(app);

            DeleteAndUndo(app);
            Assert.Contains("link: Hauptplatz 1, 4020 Linz", app.ShowWhen("link: Hauptplatz 1, 4020 Linz", 20));
        }

        [Fact]
        public void DeleteRoute_ByJunctions_IsUndoneFromTheSnackbar_WithItsJunctionsAndRoads()
        {
            using var app = Start();
            StartAJunctionRouteAtLinz(app);
            app.Device.Tap(Index(app.ShowWhen("button: Salzburg Nord"), "button: Salzburg Nord"));
            SaveWithoutNotification(app);
            OpenEditOfTheRoute(app);

            DeleteAndUndo(app);
            Assert.Contains("link: Salzburg Nord", app.ShowWhen("link: Salzburg Nord", 20));
        }

        [Fact]
        public void TrafficQuery_SameAddressForBothEnds_IsRefusedWithASnackbar()
        {
            using var app = Start();
            app.Device.Tap(Index(app.ShowWhen("Verkehrsabfrage starten"), "entry: Verkehrsabfrage starten"));
            app.ShowWhen("[AddressSelectionPage]");
            Pick(app, "Linz", "Hauptplatz 1, 4020 Linz");
            app.Device.Tap(Index(app.ShowWhen("Gut zu wissen", 30), "entry: Ihr Standort"));
            app.ShowWhen("[AddressSelectionPage]");
            Pick(app, "Linz", "Hauptplatz 1, 4020 Linz");

            var details = app.ShowWhen("Diese Adresse ist bereits gespeichert.");
            Assert.Contains("Diese Adresse ist bereits gespeichert.", details);
            Assert.Contains("entry: Ihr Standort", details);
        }

        [Fact]
        public async Task ArrivalTime_KeepsTheSavedRoads_WithinTheThreshold_ElseTheQuickest_AndKeepsMinutesWithoutTrips()
        {
            using var app = Start();
            var routes = ContainerLocator.Container.Resolve<IRouteManager>();
            var saved = new[] { new RoadSectionModel { RoadName = "A1", Direction = "1", FromKm = 0, ToKm = 150 } };
            var other = new[] { new RoadSectionModel { RoadName = "A21", Direction = "1", FromKm = 0, ToKm = 40 } };
            TripModel Trip(int minutes, RoadSectionModel[] roads) => new TripModel { TravelTime = TimeSpan.FromMinutes(minutes), RoadSections = roads, OriginalCoordinates = new List<LocationCoordinates>() };
            var route = RouteModel.Create();
            route.DestinationFrom = Vienna;
            route.DestinationTo = Linz;
            route.RoadSections = saved.ToList();
            route.OriginalCoordinates = new List<LocationCoordinates> { new LocationCoordinates { Latitude = 48.2, Longitude = 16.3 } };

            await routes.UpdateArrivalTimeAsync(route, new Trips(Trip(100, saved), Trip(97, other)));
            Assert.True(route.TripInfo.IsSameRoute);
            Assert.Equal(100, route.TripInfo.Minutes);

            await routes.UpdateArrivalTimeAsync(route, new Trips(Trip(100, saved), Trip(90, other)));
            Assert.False(route.TripInfo.IsSameRoute);
            Assert.Equal(90, route.TripInfo.Minutes);

            await routes.UpdateArrivalTimeAsync(route, new Trips());
            Assert.Null(route.TripInfo.TripModel);
            Assert.Equal(90, route.TripInfo.Minutes);
        }

        [Fact]
        public async Task PushDefinitions_AreSentForARoute_FoundByItsEndsOnly_AndDeleted()
        {
            using var app = Start();
            WaitForPushRegistration(app);
            var push = ContainerLocator.Container.Resolve<IPushNotificationsManager>();
            var route = RouteModel.Create();
            route.DestinationFrom = Vienna;
            route.DestinationTo = Linz;
            route.Notifications = new List<RouteNotificationModel> { WeekdayMorningNotification() };
            var reverse = RouteModel.Create();
            reverse.DestinationFrom = Linz;
            reverse.DestinationTo = Vienna;

            await push.SavePushDefinitionsAsync(route, true);
            var found = (await push.GetPushDefinitionsAsync(route)).ToList();
            Assert.Equal(RouteDays.Weekdays, Assert.Single(found).Days);
            Assert.Equal(TimeSpan.FromHours(6), found[0].TimeFrom);
            Assert.Empty(await push.GetPushDefinitionsAsync(reverse));

            await push.DeletePushDefinitionsAsync(route);
            Assert.Empty(await push.GetPushDefinitionsAsync(route));
        }

        #endregion

        #region -- Helpers --

        /// <summary>
        /// A device whose onboarding is done, located in Vienna, its app set to German (the texts
        /// handed back at its end).
        /// </summary>
        private static AppHost Start(bool electricVehicle = false)
        {
            var app = AppHost.Onboarded().With("HasElectricVehicle", electricVehicle).HandBackTexts();
            Xamarin.Essentials.Preferences.Set("ApplicationLanguage", "de");
            return app.Start();
        }

        /// <summary>
        /// A notification on weekday mornings for a route from Vienna to Linz.
        /// </summary>
        private static RouteNotificationModel WeekdayMorningNotification() => new RouteNotificationModel
        {
            Days = RouteDays.Weekdays, TimeFrom = TimeSpan.FromHours(6), TimeTo = TimeSpan.FromHours(9),
            DestinationFromLatitude = 48.2085, DestinationFromLongitude = 16.3721,
            DestinationToLatitude = 48.3059, DestinationToLongitude = 14.2862,
            RouteGipLinkIds = new List<string> { "gip-1-0-152" }
        };

        private static DestinationModel Place(string id, string address, double latitude, double longitude) => new DestinationModel
        {
            Address = address,
            LocationId = id,
            Type = DestinationType.Location,
            LocationCoordinates = new LocationCoordinates { Latitude = latitude, Longitude = longitude }
        };

        /// <summary>
        /// Saves a route as the route configuration does (a lorry route between two places).
        /// </summary>
        private static void SaveRoute(DestinationModel from, DestinationModel to, RouteNotificationModel notification = null)
        {
            var route = RouteModel.Create();
            route.DestinationFrom = from;
            route.DestinationTo = to;
            route.TravelType = TravelType.Lorry;
            route.Notifications = notification == null ? new List<RouteNotificationModel>() : new List<RouteNotificationModel> { notification };
            ContainerLocator.Container.Resolve<IRouteManager>().SaveRouteAsync(route).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Goes to another tab and back to Home, whose routes block then loads the routes again.
        /// </summary>
        private static void ReturnToHome(AppHost app)
        {
            app.Device.Tap("Verkehr");
            app.Device.Tap("Start");
        }

        /// <summary>
        /// From Home, the first route's card opens its details, whose edit opens its configuration.
        /// </summary>
        private static void OpenEditOfTheRoute(AppHost app)
        {
            ReturnToHome(app);
            var time = new Regex(@"link: (0[1-9]:\d\d)$", RegexOptions.Multiline);
            app.Device.Tap(time.Match(app.ShowWhen(s => time.IsMatch(s), 30)).Groups[1].Value);
            app.ShowWhen("button: Bearbeiten", 20);
            app.Device.Tap("Bearbeiten");
            app.ShowWhen("button: Route löschen", 20);
        }

        /// <summary>
        /// From Home, starts a route by junctions at A1 Linz and opens the junctions for its end.
        /// </summary>
        private static void StartAJunctionRouteAtLinz(AppHost app)
        {
            app.Device.Tap(Index(app.ShowWhen("Route anlegen"), "link: Route anlegen"));
            app.Device.Tap(Index(app.ShowWhen("(Start wählen)"), "(Start wählen)"));
            app.Device.Tap(Index(app.ShowWhen("link: Autobahn"), "link: Autobahn"));
            app.Device.Tap(Index(app.ShowWhen("button: Schnellstraße"), "button: Autobahn", 1));
            app.Device.Tap(Index(app.ShowWhen("button: A2"), "button: A1"));
            app.Device.Tap(Index(app.ShowWhen("button: Salzburg Nord"), "button: Linz"));
            app.Device.Tap(Index(app.ShowWhen("(Ziel wählen)"), "(Ziel wählen)"));
        }

        /// <summary>
        /// On the route configuration with both ends chosen, goes on once the trip shows and saves
        /// the route without a notification.
        /// </summary>
        private static void SaveWithoutNotification(AppHost app)
        {
            app.Device.Tap(Index(app.ShowWhen("button: Weiter", 20), "button: Weiter"));
            app.Device.Tap(Index(app.ShowWhen("Ohne Benachrichtigung speichern"), "Ohne Benachrichtigung speichern"));
        }

        /// <summary>
        /// On the route's configuration, deletes the route, then undoes it from Home's snackbar
        /// and goes back to Home.
        /// </summary>
        private static void DeleteAndUndo(AppHost app)
        {
            app.Device.Tap("Route löschen");
            app.ShowWhen("dialog-button: Ja, löschen");
            app.Device.Tap("Ja, löschen");
            var home = app.ShowWhen(s => s.Contains("Noch keine Routen angelegt.") && s.Contains("Änderungen verwerfen"), 20);
            Assert.Contains("Route wurde gelöscht", home);
            app.Device.Tap("Änderungen verwerfen");
            ReturnToHome(app);
        }

        /// <summary>
        /// On the route configuration, the end's field opens the address search, where the address is picked.
        /// </summary>
        private static void ChooseEnd(AppHost app, string field, string text, string address)
        {
            app.Device.Tap(Index(app.ShowWhen("[RouteConfigurationPage]"), field));
            app.ShowWhen("[AddressSelectionPage]");
            Pick(app, text, address);
            app.ShowWhen("[RouteConfigurationPage]");
        }

        /// <summary>
        /// On the address search, types the text and picks the suggested address.
        /// </summary>
        private static void Pick(AppHost app, string text, string address)
        {
            app.Device.Type("0", text);
            app.Device.Tap(Index(app.ShowWhen("link: " + address), "link: " + address));
        }

        /// <summary>
        /// The signed-in account's token as the app sends it to the backend (CiviManager's
        /// GetToken is private).
        /// </summary>
        private static async Task<string> AccountTokenAsync()
        {
            return "MobileApi " + await ContainerLocator.Container.Resolve<ISecureStorage>().GetAsync("CiviToken");
        }

        private static void WaitForPushRegistration(AppHost app)
        {
            var users = ContainerLocator.Container.Resolve<IUserInfoService>();
            app.Until(() => !string.IsNullOrEmpty(users.RegistrationId));
        }

        /// <summary>
        /// The index of the element in the given line of the screen (counting from 0 among such lines).
        /// </summary>
        private static string Index(string screen, string text, int nth = 0)
        {
            return screen.Split('\n').Where(line => line.Contains(text))
                .Select(line => Regex.Match(line, @"^\[(\d+)\]").Groups[1].Value)
                .Where(index => index.Length > 0).ElementAt(nth);
        }

        /// <summary>
        /// Trips the routing would answer, given by the test.
        /// </summary>
        private sealed class Trips : ITripManager
        {
            private readonly IList<TripModel> _trips;

            public Trips(params TripModel[] trips)
            {
                _trips = trips;
            }

            public Task<IList<TripModel>> GetTripAsync(DestinationModel destinationFrom, DestinationModel destinationTo, TravelType travelType, bool onlyTravelTime = false, CancellationToken cancellationToken = default, bool updateDestinationFrom = false, bool updateDestinationTo = false)
                => Task.FromResult(_trips);

            public TripCacheModel GetTripFromCache(DestinationModel destinationFrom, DestinationModel destinationTo, TravelType travelType) => null;
        }

        #endregion
    }
}
