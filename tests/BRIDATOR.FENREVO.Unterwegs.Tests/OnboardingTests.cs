using System.IO;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using Prism.Ioc;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace BRIDATOR.FENREVO.Unterwegs.Tests
{
    /// <summary>
    /// The first-start tour: its three steps, the missing-vehicle rule, the sign-in at its end,
    /// skipping it, and the choices it stores for the next start.
    /// </summary>
    public class OnboardingTests
    {
        #region -- Jobs --

        [Fact]
        public void Tour_NeedsAVehicle_ThenLogsInAndOpensHomeWithTheBlocks()
        {
            using var app = new AppHost().Start();
            Assert.Contains("button: Next", app.ShowWhen("Skip introduction"));
            app.Device.Tap("Next");
            app.ShowWhen("Motorcycle");
            app.Device.Tap("Next");
            Assert.Contains("Please choose a vehicle.", app.Device.Show());
            // The electric switch alone is no vehicle.
            app.Device.Tap("off");
            app.Device.Tap("Next");
            Assert.Contains("Motorcycle", app.Device.Show());

            app.Device.Tap("Car");
            app.Device.Tap("Next");
            Assert.Contains("Continue without logging in", app.ShowWhen("Continue without logging in"));
            app.Device.Tap("Log in");

            var home = app.ShowWhen("10-day toll pass");
            Assert.Contains("[HomePage]", home);
            Assert.Contains("10-day toll pass", home);
            Assert.DoesNotContain("Log in now", home);
            Assert.True(Settings().Onboarding().OnboardingDone);
            Assert.True(Settings().Onboarding().VehicleTypeCarIsSelected);
            Assert.False(Settings().Onboarding().VehicleTypeTruckIsSelected);
        }

        [Fact]
        public void Skip_SelectsEveryVehicleAndElectric_AndOpensTheTabs()
        {
            using var app = new AppHost().Start();
            app.ShowWhen("Skip introduction");
            app.Device.Tap("Skip introduction");

            var home = app.ShowWhen("[HomePage]");
            Assert.Contains("tab: Traffic", home);
            Assert.Contains("Log in now", app.ShowWhen("Log in now"));
            var onboarding = Settings().Onboarding();
            Assert.True(onboarding.OnboardingDone && onboarding.HasElectricVehicle && onboarding.VehicleTypeCarIsSelected
                && onboarding.VehicleTypeMotorcycleIsSelected && onboarding.VehicleTypeCamperUnder35tIsSelected
                && onboarding.VehicleTypeTruckIsSelected && onboarding.VehicleTypeBusIsSelected && onboarding.VehicleTypeCamperOver35tIsSelected);
        }

        [Fact]
        public void Choices_TakeEffectAtOnce_AndAreReadBackOnTheNextStart()
        {
            var next = new AppHost();
            using (var app = new AppHost().Start())
            {
                app.ShowWhen("Skip introduction");
                app.Device.Type("3", "Deutsch");
                var screen = app.Device.Show();
                Assert.Contains("Einführung überspringen", screen);
                app.Device.Tap("off");
                Assert.Equal(OSAppTheme.Light, Application.Current.UserAppTheme);
                app.Device.Tap("off");
                app.Device.Tap("Weiter");
                app.ShowWhen("Lkw");
                app.Device.Tap("Lkw");
                app.Device.Tap("Weiter");
                app.ShowWhen("Ohne Anmeldung fortfahren");
                app.Device.Tap("Ohne Anmeldung fortfahren");
                app.ShowWhen("[HomePage]");
                CopyData(app, next);
            }

            using (next.Start())
            {
                Assert.Contains("== Start [HomePage]", next.ShowWhen("[HomePage]"));
                var onboarding = Settings().Onboarding();
                Assert.True(onboarding.UseHighContrast && onboarding.UseAccessibilityButtons && onboarding.VehicleTypeTruckIsSelected);
                Assert.False(onboarding.VehicleTypeCarIsSelected || onboarding.HasElectricVehicle);
                Assert.Equal("de", Settings().Global().ApplicationLanguage);
            }
        }

        #endregion

        private static ISettings Settings() => ContainerLocator.Container.Resolve<ISettings>();

        /// <summary>
        /// The device's stored preferences and database, so the second start is the same phone's
        /// next start.
        /// </summary>
        private static void CopyData(AppHost from, AppHost to)
        {
            Directory.CreateDirectory(to.DataDirectory);
            foreach (var file in Directory.GetFiles(from.DataDirectory))
            {
                File.Copy(file, Path.Combine(to.DataDirectory, Path.GetFileName(file)));
            }
        }
    }
}
