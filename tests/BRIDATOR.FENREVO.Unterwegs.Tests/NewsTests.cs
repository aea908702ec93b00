using System;
using System.Linq;
using BRIDATOR.FENREVO.Unterwegs.Headless;
using BRIDATOR.FENREVO.Unterwegs.NewsModule.ViewModels;
using Xunit;

namespace BRIDATOR.FENREVO.Unterwegs.Tests
{
    /// <summary>
    /// News (011): the news page from the menu and the news carousel of the home block
    /// "FenrevoNews".
    /// </summary>
    public class NewsTests
    {
        private static readonly string[] NewestFirst = { "Winter service is ready", "New fast chargers on the A1", "Holiday traffic ahead", "Tunnel open again" };

        [Fact]
        public void NewsPage_FromTheMenu_ListsAllNewsNewestFirst_AndReadMoreOpensTheLink()
        {
            using var app = AppHost.English().Start();
            OpenNews(app);
            var screen = app.ShowWhen("Tunnel open again", 10);

            Assert.Equal(NewestFirst, NewestFirst.OrderBy(title => screen.IndexOf(title)));
            Assert.DoesNotContain("No data available.", screen);
            Assert.Contains("[device] Browser.OpenAsync https://motorway-operator.example/news/winter", app.PrintedOnTap("Read more"));
        }

        [Fact]
        public void NewsCarousel_OnHome_ShowsTheThreeNewest_AndTheHomeChainStopsItsLoading()
        {
            using var app = AppHost.English().Start();
            var screen = app.ShowWhen("Holiday traffic ahead", 10);

            Assert.Contains("[HomePage]", screen);
            Assert.Equal(NewestFirst.Take(3), NewestFirst.Take(3).OrderBy(title => screen.IndexOf(title)));
            Assert.DoesNotContain("Tunnel open again", screen);

            var carousel = Carousel();
            app.ShowWhen(_ => carousel.NewsCount == 3 && !carousel.IsLoadingActivityIndicatorRunning);
            Assert.Equal(3, carousel.NewsCount);
            Assert.False(carousel.IsLoadingActivityIndicatorRunning);
        }

        [Fact]
        public void NewsPage_Offline_ShowsTheNoDataBox_AndLoadsNothing()
        {
            using var app = AppHost.English().Start();
            app.ShowWhen("tab: MenuPage", 10);
            Xamarin.Essentials.Preferences.Set("device.network", "None");
            OpenNews(app);
            var screen = app.ShowWhen("No data available.");
            app.Device.Wait(TimeSpan.FromSeconds(1));

            Assert.Contains("No data available.", screen);
            Assert.Null(((NewsPageViewModel)app.ViewModel).News);
            Assert.DoesNotContain("Winter service is ready", app.Device.Show());
        }

        private static void OpenNews(AppHost app)
        {
            app.ShowWhen("tab: MenuPage", 10);
            app.Device.Tap("MenuPage");
            app.ShowWhen("link: News");
            app.Device.Tap("News");
            app.ShowWhen("[NewsPage]");
        }

        /// <summary>
        /// The view model of the carousel in Home's region.
        /// </summary>
        private static NewsCarouselPageViewModel Carousel()
        {
            NewsCarouselPageViewModel model = null;
            HeadlessDevice.Main.InvokeAsync(() =>
            {
                var page = Screen.VisiblePage();
                model = AppHost.Descendants(page).Select(e => e.BindingContext).OfType<NewsCarouselPageViewModel>().FirstOrDefault();
            }).Wait();
            return model;
        }
    }
}
