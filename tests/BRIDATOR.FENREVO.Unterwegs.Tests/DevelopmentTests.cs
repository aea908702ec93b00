using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.DestinationsModule.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.Headless;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xunit;

namespace BRIDATOR.FENREVO.Unterwegs.Tests
{
    /// <summary>
    /// The developer pages (009), reached in developer mode.
    /// </summary>
    public class DevelopmentTests
    {
        [Fact]
        public void DeveloperMenu_FromTheDestinationsBlock_OpensItsThreePages()
        {
            using var app = DeveloperDevice().Start();
            OpenMenu(app);
            foreach (var (entry, page) in new[] { ("Log viewer", "[LogViewPage]"), ("Performance metrics", "[PerformanceMetricsReaderPage]"), ("Map POC", "[MapPocPage]") })
            {
                app.Device.Tap(entry);
                Assert.Contains(page, app.ShowWhen(page));
                app.Device.Back();
                app.ShowWhen("[DevelopmentMainPage]");
            }
        }

        [Fact]
        public void LogList_OpensAFilesText_WhichIsShared()
        {
            using var app = DeveloperDevice().Start();
            OpenMenu(app);
            app.Device.Tap("Log viewer");
            var list = app.ShowWhen("item:");
            Assert.Matches(@"label: Log - \d{8}\.log", list);
            app.Device.Tap(Regex.Match(list, @"^\[(\d+)\] item:", RegexOptions.Multiline).Groups[1].Value);

            Assert.Contains("[LogReaderPage]", app.ShowWhen("Application start"));
            Assert.Contains("[device] Share.RequestAsync", Shared(app));
        }

        [Fact]
        public void PerformanceMetrics_ShowTheMeasuredTimesAsCsv_WhichAreShared()
        {
            var started = DateTime.Now;
            using var app = DeveloperDevice().Start();
            OpenMenu(app);
            app.Device.Tap("Performance metrics");

            var screen = app.ShowWhen("entry: PerformanceMetric;Platform;OsVersion;AppVersion;DeviceModel;AdditionalInfo;ExecutionTimeInMs");
            Assert.Contains("[PerformanceMetricsReaderPage]", screen);
            Assert.Contains("MainPageLoading_FX;", screen);
            var splash = Regex.Match(screen, @"SplashScreenLoading_FX;(?:[^;]*;){5}(\d+)").Groups[1].Value;
            Assert.InRange(double.Parse(splash), 0, (DateTime.Now - started).TotalMilliseconds);
            Assert.Contains("PerformanceMetric;Platform", Shared(app));
        }

        [Fact]
        public void MapPoc_ShowsBothMapsOnTheSamePlace()
        {
            using var app = DeveloperDevice().Start();
            OpenMenu(app);
            app.Device.Tap("Map POC");
            app.ShowWhen("[MapPocPage]");
            app.Device.Wait(TimeSpan.FromSeconds(1));

            Position[] centres = null;
            HeadlessDevice.Main.InvokeAsync(() => centres = Maps(Screen.VisiblePage()).Select(m => m.VisibleRegion.Center).ToArray()).Wait();
            Assert.Equal(2, centres.Length);
            Assert.All(centres, c => Assert.Equal((48.2176, 16.4099), (Math.Round(c.Latitude, 4), Math.Round(c.Longitude, 4))));
        }

        [Fact]
        public void MapPinZoomEditor_FromTheMapsButton_SavesNewPinSizes()
        {
            using var app = DeveloperDevice().Start();
            OpenMap(app);
            app.Device.Tap("RoundedButton");
            var page = app.ShowWhen("[MapPinZoomEditPage]");
            Assert.Contains("label: " + typeof(WebCamModel), page);
            app.Device.Type(Regex.Match(page, @"^\[(\d+)\] entry: 40 ", RegexOptions.Multiline).Groups[1].Value, "24");
            app.Device.Tap("Save");

            var provider = ContainerLocator.Container.Resolve<IMapPinInformationProvider>();
            app.ShowWhen(_ => provider.SmallIconDiameter.Value == 24);
            Assert.Equal(24, provider.SmallIconDiameter.Value);
            var smallIcon = provider.GetForType(typeof(WebCamModel)).MapIconRangeDefinitions.Last().Item2;
            Assert.Equal(24, BinaryPrimitives.ReadInt32BigEndian(smallIcon.AsSpan(16)));
        }

        [Fact]
        public void DeveloperPages_StayClosedWithoutDeveloperMode()
        {
            using var app = AppHost.Onboarded().Start();
            app.ShowWhen("[HomePage]");
            app.Device.Wait(TimeSpan.FromSeconds(2));
            Assert.DoesNotContain("tappable: IconButtonBase", app.Device.Show());
            HeadlessDevice.Main.InvokeAsync(() => Block(app).TestCommand.Execute()).Wait();
            Assert.Contains("[HomePage]", app.ShowWhen("[DevelopmentMainPage]", 2));

            OpenMap(app);
            var map = (MapPageViewModel)app.ViewModel;
            Assert.False(map.IsDeveloperModeActive);
            HeadlessDevice.Main.InvokeAsync(() => map.OpenMapPinZoomEditPageCommand.Execute()).Wait();
            Assert.Contains("[MapPage]", app.ShowWhen("[MapPinZoomEditPage]", 2));
        }

        #region -- Helpers --

        private static AppHost DeveloperDevice() => AppHost.Onboarded().With("DevelopmenMode", true);

        /// <summary>
        /// The destinations block's test link on the Home page.
        /// </summary>
        private static void OpenMenu(AppHost app)
        {
            app.ShowWhen("tappable: IconButtonBase");
            app.Device.Tap("IconButtonBase");
            Assert.Contains("button: Map POC", app.ShowWhen("[DevelopmentMainPage]"));
        }

        /// <summary>
        /// The map, as the details pages open it.
        /// </summary>
        private static void OpenMap(AppHost app)
        {
            app.ShowWhen("[HomePage]");
            app.OpenMap();
        }

        /// <summary>
        /// What the Share button hands to the device's share sheet.
        /// </summary>
        private static string Shared(AppHost app)
        {
            return app.Printed(() =>
            {
                app.Device.Tap("Share");
                app.Device.Wait(TimeSpan.FromSeconds(1));
            }, "Share.RequestAsync");
        }

        private static DestinationViewModel Block(AppHost app)
        {
            var page = Screen.VisiblePage();
            return AppHost.Descendants(page is TabbedPage tabs ? tabs.CurrentPage : page).Select(e => e.BindingContext).OfType<DestinationViewModel>().First();
        }

        private static IEnumerable<Map> Maps(Element element) => AppHost.Descendants(element).OfType<Map>();

        #endregion
    }
}
