using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.DestinationsModule.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.DestinationsModule.Views;
using BRIDATOR.FENREVO.Unterwegs.Headless;
using Prism.Ioc;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xunit;

namespace BRIDATOR.FENREVO.Unterwegs.Tests
{
    /// <summary>
    /// The destinations block of the Home page and the destination details page (008).
    /// </summary>
    public class DestinationTests
    {
        private const string Linz = "Hauptplatz 1, 4020 Linz";

        [Fact]
        public void DestinationsBlock_SelectedDestinationShowsItsTraffic_WhichOpensTheRouteDetails()
        {
            using var app = AppHost.Onboarded().Start();
            Seed(Destination("linz", "Linz", Linz, 48.3059, 14.2862));
            Refresh(app);
            Assert.Contains("Stephansplatz 1, 1010 Wien", app.ShowWhen("link: Linz"));

            Tap(app, "link", "Linz");
            app.ShowWhen("link: " + T("MoreDetails"));
            var block = Block(app);
            Assert.Equal("linz", block.SelectedDestination.Id);
            Assert.True(block.TrafficInformationBoxIsVisible && block.NormalTime > 0);

            Tap(app, "link", T("MoreDetails"));
            Assert.Contains("entry: " + Linz + " (", app.ShowWhen("[RouteInformationDetailsPage]"));
        }

        [Fact]
        public void AddDestination_WithAddressSuggestionAndIcon_JoinsTheBarAndIsStored()
        {
            using var app = AppHost.Onboarded().Start();
            Tap(app, "link", T("NewDestination"));
            var page = app.ShowWhen("[DestinationDetailsPage]");
            app.Device.Type(Index(page, "entry"), "Office");
            app.Device.Type(Index(page, "entry", nth: 1), "Linz");
            app.ShowWhen("link: " + Linz);
            Tap(app, "link", Linz);

            Tap(app, "link", "Office");
            app.Device.Tap("GreenButton");
            app.Device.Tap("OfficeButton");
            app.Device.Tap(T("Save"));
            app.Device.Tap(T("SaveDestination"));

            var added = string.Format(T("DestinationAddedInformation"), "Office");
            Assert.Contains(added, app.ShowWhen(added));
            var stored = Stored().Single(d => d.Name == "Office");
            Assert.Equal(Linz, stored.Address);
            Assert.Equal("BRIDATOR.FENREVO.Unterwegs.Common.Resources.DestinationIcons.Office.svg", stored.ImageSource);
            Assert.Equal(Color.FromHex("#43A047").ToHex(), stored.IconColor);
            Assert.Contains(Block(app).Destinations, d => d.Name == "Office");
        }

        [Fact]
        public void IconSheet_TakesTheGalleryPhoto_AndPointsToTheSettingsWhenTheCameraIsDenied()
        {
            var host = AppHost.Onboarded();
            Xamarin.Essentials.Preferences.Set("device.permission.Camera", "Denied");
            Directory.CreateDirectory(Path.Combine(host.DataDirectory, "device"));
            File.WriteAllBytes(Path.Combine(host.DataDirectory, "device", "photo.png"), Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC"));
            using var app = host.Start();
            Tap(app, "link", T("NewDestination"));
            Tap(app, "link", T("NameWord"));

            app.Device.Tap("TakePicture");
            Assert.Contains("link: " + T("Allow"), app.ShowWhen(T("CameraPermission")));
            app.Device.Tap("GetPictureFromGallery");
            app.Device.Wait(TimeSpan.FromSeconds(1));
            app.Device.Tap(T("Save"));

            var details = (DestinationDetailsPageViewModel)app.ViewModel;
            Assert.EndsWith(Path.Combine("Images", "photo.png"), details.Iconsource);
            Assert.Null(details.IconInformation.IconColor);
        }

        [Fact]
        public void SaveDestination_NeedsNameAndAddress_ElseStaysWithAHint()
        {
            using var app = AppHost.Onboarded().Start();
            Tap(app, "link", T("NewDestination"));
            var page = app.ShowWhen("[DestinationDetailsPage]");
            app.Device.Type(Index(page, "entry"), "Office");
            app.Device.Tap(T("SaveDestination"));

            var screen = app.ShowWhen(T("MissingInputMessage"), 3);
            Assert.Contains("[DestinationDetailsPage]", screen);
            Assert.Contains(T("MissingInputMessage"), screen);
            Assert.DoesNotContain(Stored(), d => d.Name == "Office");
        }

        [Fact]
        public void EditDestination_ReplacesTheOldEntryInTheBar()
        {
            using var app = AppHost.Onboarded().Start();
            Seed(Destination("linz", "Linz", Linz, 48.3059, 14.2862));
            Refresh(app);
            Tap(app, "link", "Linz");
            Tap(app, "link", "Linz");
            var page = app.ShowWhen("[DestinationDetailsPage]");
            Assert.Contains("== " + T("EditDestination"), page);
            app.Device.Type(Index(page, "entry"), "Work");
            app.Device.Tap(T("SaveDestination"));

            app.ShowWhen(string.Format(T("DestinationEditedInformation"), "Work"));
            Assert.Equal(new[] { "Work" }, Block(app).Destinations.Select(d => d.Name));
            Assert.Equal("Work", Stored().Single(d => d.Id == "linz").Name);
        }

        [Fact]
        public void DeleteDestination_OffersUndo_AndIsRefusedWhileARouteUsesIt()
        {
            using var app = AppHost.Onboarded().Start();
            var graz = Destination("graz", "Graz", "Hauptplatz 1, 8010 Graz", 47.0711, 15.4383);
            Seed(Destination("linz", "Linz", Linz, 48.3059, 14.2862));
            Seed(graz);
            var route = RouteModel.Create();
            route.DestinationFrom = Destination("home", "Home", "Stephansplatz 1, 1010 Wien", 48.2085, 16.3721);
            route.DestinationTo = graz;
            Task.Run(() => ContainerLocator.Container.Resolve<IRouteManager>().SaveRouteAsync(route)).GetAwaiter().GetResult();
            Refresh(app);

            Delete(app, "Linz");
            app.ShowWhen("link: " + T("UndoSnackBarMessage"));
            Assert.DoesNotContain(Stored(), d => d.Id == "linz");
            Tap(app, "link", T("UndoSnackBarMessage"));
            app.ShowWhen("link: Linz");
            Assert.Contains(Stored(), d => d.Id == "linz");

            Delete(app, "Graz");
            app.ShowWhen(T("DeleteDestinationNotAllowed"));
            Assert.Contains(Stored(), d => d.Id == "graz");
        }

        [Fact]
        public void DestinationsBar_ChevronsAfterTheListShrinks_StayWithinIt()
        {
            using var app = AppHost.Onboarded().With("UseAccessibilityButtons", true).Start();
            var names = new[] { "Linz", "Graz", "Wels", "Steyr", "Enns" };
            for (var i = 0; i < names.Length; i++)
            {
                // Apart, as destinations at the same coordinates are stored as one.
                Seed(Destination(names[i].ToLower(), names[i], Linz, 48.3 + i, 14.3));
            }
            Refresh(app);
            // The chevrons are the bar's two RoundedButtons, left then right.
            var right = Index(app.ShowWhen("link: Enns"), "tappable", "RoundedButton", nth: 1);
            for (var i = 0; i < 3; i++)
            {
                Assert.True(app.Device.Tap(right));
            }

            Delete(app, "Linz");
            var screen = app.ShowWhen("link: " + T("UndoSnackBarMessage"));
            Assert.True(app.Device.Tap(Index(screen, "tappable", "RoundedButton", nth: 1)));
            Assert.True(app.Device.Tap(Index(screen, "tappable", "RoundedButton")));
            Assert.Equal(new[] { "Graz", "Wels", "Steyr", "Enns" }, Block(app).Destinations.Select(d => d.Name));
        }

        #region -- Helpers --

        private static string T(string key) => LocalizationResourceManager.Current.GetValue(key);

        private static DestinationModel Destination(string id, string name, string address, double latitude, double longitude)
        {
            return new DestinationModel
            {
                Id = id,
                Name = name,
                Address = address,
                LocationCoordinates = new LocationCoordinates { Latitude = latitude, Longitude = longitude },
            };
        }

        private static void Seed(DestinationModel destination)
        {
            Task.Run(() => ContainerLocator.Container.Resolve<IDestinationManager>().SaveDestinationAsync(destination)).GetAwaiter().GetResult();
        }

        private static List<DestinationModel> Stored()
        {
            return Task.Run(() => ContainerLocator.Container.Resolve<IDestinationManager>().GetDestinationsFromCacheAsync()).GetAwaiter().GetResult().ToList();
        }

        /// <summary>
        /// The Home page's pull to refresh.
        /// </summary>
        private static void Refresh(AppHost app)
        {
            app.ShowWhen("[HomePage]");
            var home = (HomePageViewModel)app.ViewModel;
            HeadlessDevice.Main.InvokeAsync(() => home.RefreshPageCommand.Execute()).Wait();
        }

        private static void Delete(AppHost app, string name)
        {
            Tap(app, "link", name);
            Tap(app, "link", name);
            app.ShowWhen("[DestinationDetailsPage]");
            app.Device.Tap("IconButtonBase");
        }

        /// <summary>
        /// Index of the nth element of the kind (with the text, if given) on the screen.
        /// </summary>
        private static string Index(string screen, string kind, string text = null, int nth = 0)
        {
            return Regex.Matches(screen, @"^\[(\d+)\] " + kind + ": (.*)$", RegexOptions.Multiline)
                .Where(m => text == null || m.Groups[2].Value == text)
                .Select(m => m.Groups[1].Value)
                .ElementAt(nth);
        }

        private static void Tap(AppHost app, string kind, string text)
        {
            Assert.True(app.Device.Tap(Index(app.ShowWhen(kind + ": " + text), kind, text)));
            app.Device.Wait(TimeSpan.FromSeconds(1));
        }

        /// <summary>
        /// The view model of the destinations block on the Home page.
        /// </summary>
        private static DestinationViewModel Block(AppHost app)
        {
            DestinationViewModel model = null;
            HeadlessDevice.Main.InvokeAsync(() =>
            {
                var page = Screen.VisiblePage();
                model = AppHost.Descendants(page is TabbedPage tabs ? tabs.CurrentPage : page).OfType<DestinationView>().FirstOrDefault()?.BindingContext as DestinationViewModel;
            }).Wait();
            return model;
        }

        #endregion
    }
}
