using System;
using System.Linq;
using System.Text.RegularExpressions;
using BRIDATOR.FENREVO.CommonLibraries.Matomo;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Headless;
using BRIDATOR.FENREVO.Unterwegs.SettingsModule.ViewModels;
using Prism.Ioc;
using Xamarin.Forms;
using Xunit;

namespace BRIDATOR.FENREVO.Unterwegs.Tests
{
    /// <summary>
    /// The settings pages: fixed location, general, accessibility, data protection, customer
    /// accounts and home blocks, and the rules they rest on.
    /// </summary>
    public class SettingsTests
    {
        #region -- Jobs --

        [Fact]
        public void Location_WithoutPermission_IsPickedFromSuggestions_StoredAndCleared()
        {
            var host = new AppHost().With("OnboardingDone", true);
            Xamarin.Essentials.Preferences.Set("device.permission.LocationWhenInUse", "Denied");
            using var app = host.Start();
            app.Device.Tap("Verkehr");
            app.ShowWhen("In der Nähe");
            app.Device.Tap("In der Nähe");
            app.ShowWhen("Standort ändern");
            app.Device.Tap("Standort ändern");
            var entry = Index(app.ShowWhen("[LocationPage]"), "entry: ");

            app.Device.Type(entry, "Linz");
            app.ShowWhen("Hauptplatz 1, 4020 Linz");
            app.Device.Tap("Hauptplatz 1, 4020 Linz");
            var stored = app.ShowWhen("Standort gespeichert");
            Assert.Contains("pin: Hauptplatz 1, 4020 Linz", stored);
            Assert.Equal("Hauptplatz 1, 4020 Linz", Resolve<IUserInfoService>().PredefinedLocation?.Address);

            app.Device.Type(entry, "Li");
            Assert.Contains("Standort entfernt", app.ShowWhen("Standort entfernt"));
            Assert.Null(Resolve<IUserInfoService>().PredefinedLocation);
        }

        [Fact]
        public void General_LanguageAndThemeActAtOnce_VehiclesAndElectricAreStored()
        {
            // The device's language is none the app knows, so the page shows its fallback, English.
            using var app = OpenFromMenu("Allgemeine Einstellungen", "GeneralSettingsPage");
            app.Device.Type(Index(app.ShowWhen("picker: English"), "picker: English"), "Deutsch");
            var screen = app.Device.Show();
            Assert.Contains("== Allgemeine Einstellungen", screen);

            app.Device.Type(Index(screen, "picker: Automatisch"), "Dunkel");
            Assert.Equal(OSAppTheme.Dark, Application.Current.UserAppTheme);
            app.Device.Tap("Lkw");
            app.Device.Tap("Elektrofahrzeug");

            var settings = Resolve<ISettings>();
            Assert.Equal("de", settings.Global().ApplicationLanguage);
            Assert.Equal((int)OSAppTheme.Dark, settings.Global().CurrentTheme);
            Assert.True(settings.Onboarding().VehicleTypeTruckIsSelected);
            Assert.True(settings.Onboarding().HasElectricVehicle);
            Assert.Contains("switch: on", app.Device.Show());
        }

        [Fact]
        public void Accessibility_SwitchesAreStored_AndTheStatementOpensInTheBrowser()
        {
            using var app = OpenFromMenu("Barrierefreiheit", "AccessibilitySettingsPage");
            app.Device.Tap("off");
            app.Device.Tap("off");
            Assert.True(Resolve<ISettings>().Onboarding().UseHighContrast);
            Assert.True(Resolve<ISettings>().Onboarding().UseAccessibilityButtons);
            Assert.Equal(OSAppTheme.Light, Application.Current.UserAppTheme);

            var printed = app.Printed(() => app.Device.Tap(Regex.Match(app.Device.Show(), @"\[(\d+)\] link: ").Groups[1].Value), "Browser.OpenAsync");
            Assert.Contains("[device] Browser.OpenAsync http", printed);
        }

        [Fact]
        public void DataProtection_Consent_IsStored_AndOnlyThenAreClicksTracked()
        {
            using var app = OpenFromMenu("Datenschutz und Transparenz", "DataProtectionSettingsPage");
            var storage = Resolve<IMatomoStorage>();
            Assert.DoesNotContain(storage.TakeAll(), r => r.Contains("Menu%3A"));
            app.Device.Tap("unchecked");
            Assert.True(Resolve<ISettings>().Global().AllowMatomoTracking);

            app.Device.Back();
            app.Device.Tap("Barrierefreiheit");
            Assert.Contains(storage.TakeAll(), r => r.Contains("Menu%3A%20AccessibilitySettings"));
        }

        [Fact]
        public void CustomerAccounts_FromTheHomeCard_LogInAndOutOfCiviAndDivi()
        {
            using var app = AppHost.Onboarded().Start();
            app.ShowWhen("Melden Sie sich jetzt an");
            app.Device.Tap("Melden Sie sich jetzt an, um Routen und Produkte zu sehen.");
            Assert.Contains("[CustomerAccountSettingsPage]", app.ShowWhen("[CustomerAccountSettingsPage]"));

            app.Device.Tap("Anmelden");
            app.ShowWhen("Abmelden");
            app.Device.Tap("Anmelden");
            var screen = app.ShowWhen("[8] link: Abmelden");
            Assert.Contains("[7] label: Zustimmung erteilt", screen);
            Assert.True(Resolve<IUserInfoService>().IsLoggedToCivi && Resolve<IUserInfoService>().IsLoggedToDivi);

            app.Device.Tap("Abmelden");
            Assert.Contains("link: Anmelden", app.ShowWhen("Anmelden"));
            Assert.False(Resolve<IUserInfoService>().IsLoggedToCivi);
        }

        [Fact]
        public void HomeBlocks_AreShownHiddenAndMoved_AndStored()
        {
            using var app = AppHost.Onboarded().With("UseAccessibilityButtons", true).Start();
            app.Device.Tap("MenuPage");
            app.ShowWhen("Mehr anzeigen");
            app.Device.Tap("Mehr anzeigen");
            app.Device.Tap("Startseite anpassen");
            var screen = app.ShowWhen("[HomepageSettingsPage]");
            Assert.Contains("[HomepageSettingsPage]", screen);
            var model = (HomepageSettingsPageViewModel)app.ViewModel;
            Assert.Equal(new[] { "Routes", "MyWebcams", "Products", "FenrevoNews" }, model.ItemsShown.Select(i => i.ResourceName));

            OnMain(app, () => model.MoveBlockUp.Execute(model.ItemsShown[2]));
            OnMain(app, () => model.HideHomeBlock.Execute(model.ItemsShown[0]));
            OnMain(app, () => model.ShowHomeBlock.Execute(model.ItemsHidden.First(i => i.ResourceName == "CloseBy")));
            Assert.Contains("Routen", app.Device.Show().Split("Ausgeblendet")[1]);

            var stored = Resolve<Common.Interfaces.Manager.IHomeBlockManager>().GetHomeBlocksAsync(null).Result.Where(i => i.IsVisible).OrderBy(i => i.Order);
            Assert.Equal(new[] { "Products", "MyWebcams", "FenrevoNews", "CloseBy" }, stored.Select(i => i.ResourceName));
        }

        #endregion

        #region -- Rules --

        [Fact]
        public void Theme_HighContrastIsStoredAsLightWithItsFlag_AndLeftForAnotherTheme()
        {
            using var app = AppHost.Onboarded().Start();
            var theme = Resolve<IThemeService>();
            var settings = Resolve<ISettings>();

            OnMain(app, () => { theme.GetAllAppThemes(); theme.SetAppTheme(3); });
            Assert.True(settings.Onboarding().UseHighContrast);
            Assert.Equal((int)OSAppTheme.Light, settings.Global().CurrentTheme);
            Assert.Equal(3, theme.GetCurrentAppTheme());

            OnMain(app, () => theme.SetAppTheme(2));
            Assert.False(settings.Onboarding().UseHighContrast);
            Assert.Equal(2, theme.GetCurrentAppTheme());
            Assert.Equal(OSAppTheme.Dark, Application.Current.UserAppTheme);

            OnMain(app, () => theme.SetAppTheme(4));
            Assert.Equal(2, settings.Global().CurrentTheme);
        }

        [Fact]
        public void Language_StoredChoiceWins_ThenTheDevicesLanguage_ThenEnglish()
        {
            using var app = AppHost.Onboarded().Start();
            var language = Resolve<ILanguageService>();
            var settings = Resolve<ISettings>();
            var texts = Xamarin.CommunityToolkit.Helpers.LocalizationResourceManager.Current;

            settings.Global().ApplicationLanguage = "en";
            Assert.Equal(1, language.GetCurrentLanguage());
            Assert.Equal("en", texts.CurrentCulture.Name);

            settings.Global().ApplicationLanguage = "fr";
            texts.CurrentCulture = new System.Globalization.CultureInfo("de-AT");
            Assert.Equal(0, language.GetCurrentLanguage());

            texts.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
            Assert.Equal(1, language.GetCurrentLanguage());

            language.SetCurrentLanguage(2);
            Assert.Equal("fr", settings.Global().ApplicationLanguage);
        }

        #endregion

        private static void OnMain(AppHost app, Action action)
        {
            HeadlessDevice.Main.InvokeAsync(action).Wait();
            app.Device.Wait(TimeSpan.FromMilliseconds(300));
        }

        private static T Resolve<T>() => ContainerLocator.Container.Resolve<T>();

        /// <summary>
        /// The index of the first element on the screen whose line holds the text.
        /// </summary>
        private static string Index(string screen, string text)
        {
            return Regex.Match(screen, @"\[(\d+)\] " + Regex.Escape(text)).Groups[1].Value;
        }

        private static AppHost OpenFromMenu(string entry, string page)
        {
            var app = AppHost.Onboarded().Start();
            app.Device.Tap("MenuPage");
            app.ShowWhen("Mehr anzeigen");
            app.Device.Tap("Mehr anzeigen");
            app.Device.Tap(entry);
            app.ShowWhen($"[{page}]");
            return app;
        }
    }
}
