using System;
using System.Linq;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using Prism.Ioc;
using Xamarin.Essentials.Interfaces;
using Xunit;

namespace BRIDATOR.FENREVO.Unterwegs.Tests
{
    /// <summary>
    /// Products (013): the home block "Products" and the all-products page, against the DiVi
    /// stand-in.
    /// </summary>
    public class ProductsTests
    {
        [Fact]
        public void ProductsBlock_SignedOutShowsTheBuyCard_AfterSignInShowsTheExpiringProduct_WhichOpensItsDetails()
        {
            using var app = AppHost.English().Start();
            var screen = app.ShowWhen("No products.", 10);
            Assert.Contains("Buy the product in the web shop", screen);

            SignInThroughTheAccountPage(app);
            screen = app.ShowWhen("10-day toll pass", 10);
            Assert.Contains("[HomePage]", screen);
            Assert.DoesNotContain("Annual toll pass", screen);

            app.Device.Tap("10-day toll pass");
            var details = app.ShowWhen("T-2000-0002");
            Assert.Contains("T-2000-0002", details);
            Assert.Matches(@"label: Vignette valid for \d+ more days\n", details);
        }

        [Fact]
        public void AllProducts_ListsEveryProduct_AndSaveToWalletOpensTheDownload()
        {
            using var app = AppHost.English().Start();
            SignInThroughTheAccountPage(app);
            app.ShowWhen("10-day toll pass", 10);

            app.Device.Tap("Show");
            var screen = app.ShowWhen("Digital section toll", 10);
            Assert.Contains("== All products [AllProductsPage]", screen);
            Assert.Contains("Annual toll pass", screen);
            Assert.Contains("Section toll card S6", screen);

            app.Device.Tap("Annual toll pass");
            app.ShowWhen("Save to wallet");
            var opened = app.PrintedOnTap("Save to wallet");
            Assert.Contains($"[device] Browser.OpenAsync {AppHost.BackendUrl}/divi/api/mobile/v17/passbook?ticketId=ticket-1&token=", opened);
        }

        [Fact]
        public async Task ParallelProductCalls_EachUseTheRotatedToken_AndKeepTheSignIn()
        {
            using var app = AppHost.English().Start();
            var divi = ContainerLocator.Container.Resolve<IDiviManager>();
            Assert.True(await divi.LoginThroughBrowserAsync());

            var first = divi.GetSoldProductsAsync();
            var second = divi.GetSoldProductsAsync();
            var wallet = divi.GetWalletTicketDownloadAsync("ticket-3");

            Assert.Equal(4, (await first).Count());
            Assert.Equal(4, (await second).Count());
            Assert.Equal("ticket-3", (await wallet).Id);
            Assert.True(ContainerLocator.Container.Resolve<IUserInfoService>().IsLoggedToDivi);
        }

        [Fact]
        public async Task RevokedLongTimeToken_SignsTheUserOut_AndTheBlockShowsTheSignedOutCard()
        {
            using var app = AppHost.English().Start();
            var divi = ContainerLocator.Container.Resolve<IDiviManager>();
            Assert.True(await divi.LoginThroughBrowserAsync());
            Assert.Contains("10-day toll pass", app.ShowWhen("10-day toll pass", 10));
            var storage = ContainerLocator.Container.Resolve<ISecureStorage>();
            await storage.SetAsync("DiviLongToken", "long-revoked");

            Assert.Null(await divi.GetSoldProductsAsync());

            Assert.False(ContainerLocator.Container.Resolve<IUserInfoService>().IsLoggedToDivi);
            Assert.Null(await storage.GetAsync("DiviSessionId"));
            var screen = app.ShowWhen("No products.", 10);
            Assert.DoesNotContain("10-day toll pass", screen);
        }

        /// <summary>
        /// Signs in to DiVi as a user does: the home page's sign-in card, then the web shop's
        /// "Log in" on the customer account page, then back to Home.
        /// </summary>
        private static void SignInThroughTheAccountPage(AppHost app)
        {
            app.ShowWhen("Log in now", 10);
            app.Device.Tap("Log in now to see your routes and products.");
            var lines = app.ShowWhen("Manage customer account").Split('\n');
            var shopLogin = lines.Last(l => l.EndsWith("link: Log in"));
            app.Device.Tap(shopLogin.Substring(1, shopLogin.IndexOf(']') - 1));
            app.ShowWhen("Log out", 10);
            app.Device.Back();
        }
    }
}
