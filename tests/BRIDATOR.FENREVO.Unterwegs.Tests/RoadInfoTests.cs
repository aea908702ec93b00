using System;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.RoadInformationModule.ViewModels;
using Prism.Ioc;
using Xunit;

namespace BRIDATOR.FENREVO.Unterwegs.Tests
{
    /// <summary>
    /// Road information (015): vignette and toll, phone numbers, highway rules and car pooling,
    /// each reached from the menu.
    /// </summary>
    public class RoadInfoTests
    {
        [Fact]
        public void VignetteAndToll_WeightClassShowsItsTexts_AndLinksOpen()
        {
            using var app = AppHost.English().Start();
            OpenFromMenu(app, "Vignette and toll");
            Assert.Contains("Buy a vignette", app.ShowWhen("Buy a vignette"));

            app.Device.Tap("Vehicle over 3.5 t");
            var screen = app.ShowWhen("GO-Box sales");
            Assert.DoesNotContain("Buy a vignette", screen);
            Assert.Contains("[device] Browser.OpenAsync https://www.motorway-operator.example/godirect", app.PrintedOnTap("GO Direct"));
        }

        [Fact]
        public void PhoneNumbers_NumberOpensTheDialer_AndShareSendsTheLivePosition()
        {
            using var app = AppHost.English().Start();
            OpenFromMenu(app, "Phone numbers", more: true);
            app.ShowWhen("48.2082");

            app.Device.Tap("Emergency call");
            app.ShowWhen("112");
            Assert.Contains("[device] PhoneDialer.Open 112", app.PrintedOnTap("112"));
            Assert.Contains("[device] Share.RequestAsync 48.2082  /  16.3738", app.PrintedOnTap("Share location"));
        }

        [Fact]
        public void HighwayRulesAndCarPooling_ShowTheirTexts_AndLinksOpen()
        {
            using var app = AppHost.English().Start();
            OpenFromMenu(app, "Road rules", more: true);
            Assert.Contains("0.5 per mille", app.ShowWhen("0.5 per mille"));
            Assert.Contains("[device] Browser.OpenAsync https://www.motorway-operator.example/tunnel", app.PrintedOnTap("More on tunnel safety"));

            app.Device.Back();
            OpenFromMenu(app, "Car pooling", more: false);
            Assert.Contains("Find car pools in Upper Austria.", app.ShowWhen("Find car pools"));
            Assert.Contains("[device] Browser.OpenAsync https://www.nahallo.at", app.PrintedOnTap("www.nahallo.at"));
        }

        [Fact]
        public void PhoneNumbers_ShowNoPosition_WhenOnlyTheSettingsLocationIsKnown()
        {
            var host = AppHost.English();
            Xamarin.Essentials.Preferences.Set("device.permission.LocationWhenInUse", "Denied");
            using var app = host.Start();
            ContainerLocator.Container.Resolve<IUserInfoService>().PredefinedLocation = new LocationModel { Latitude = 47.0707, Longitude = 15.4395 };

            OpenFromMenu(app, "Phone numbers", more: true);
            app.ShowWhen("Emergency call");
            app.Device.Wait(TimeSpan.FromSeconds(1));

            Assert.False(((ImportantPhoneNumbersPageViewModel)app.ViewModel).IsLocationEnabled);
            Assert.DoesNotContain("47.0707", app.Device.Show());
        }

        /// <summary>
        /// Opens a menu entry, below "Show more" when <paramref name="more"/> is set.
        /// </summary>
        private static void OpenFromMenu(AppHost app, string entry, bool more = false)
        {
            app.ShowWhen("tab: MenuPage", 10);
            app.Device.Tap("MenuPage");
            app.ShowWhen("Show ");
            if (more)
            {
                app.Device.Tap("Show more");
            }
            app.ShowWhen(entry);
            app.Device.Tap(entry);
            app.Device.Wait(TimeSpan.FromSeconds(1));
        }
    }
}
