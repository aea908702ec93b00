/*
 * Shows the user's sold products in a page region, limited to those that expire within 30 days or
 * have already expired. Loading runs on a worker thread: SetProducts fetches the list from the
 * manager, filters and sorts it, and posts every UI-bound change back to the main thread.
 * Navigation either skips loading, when a parameter asks for that, or builds the evidence sentence
 * and then loads. Visibility flags choose one card to show: error, no products, no expiring
 * products, or "no more" expiring. Commands publish a details event, open browser links, reload
 * the list, or navigate to AllProductsPage.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Exceptions;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Regions.Navigation;
using Prism.Services;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.ProductsModule.ViewModels
{
    public class SoldProductsPageViewModel : RegionModelBase
    {
        private readonly IDiviManager _diviManager;
        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly IPerformanceManager _performanceManager;
        private readonly IUserInfoService _userInfoService;

        public SoldProductsPageViewModel(ILoggerProxy log,
                                         INavigationServiceProxy navigationService,
                                         IMatomoAnalyticsDecorator matomoAnalytics,
                                         IEventAggregator eventAggregator,
                                         IUserInfoService userInfoService,
                                         IBrowserProxy browser,
                                         LocalizationResourceManager localizationResourceManager,
                                         IPerformanceManager performanceManager,
                                         ISettings settings,
                                         IDiviManager diviManager,
                                         IPageDialogService pageDialogService)
            : base(log, navigationService, matomoAnalytics, eventAggregator, settings, browser, pageDialogService)
        {
            _userInfoService = userInfoService;
            _localizationResourceManager = localizationResourceManager;
            _performanceManager = performanceManager;
            _diviManager = diviManager;

            // Publishes the tapped product to whoever shows product content; the page itself does
            // not navigate.
            ShowDetailsCommand = new DelegateCommand<ProductModel>(model =>
            {
                _eventAggregator.GetEvent<ShowProductPageContentEvent>()
                                .Publish(new ShowProductDetailsPageEventParams(model, true));
            });

            OpenDiviShopCommand = new DelegateCommand(async () => { await OpenFenrevoShopAsync(); });

            // Loading runs on a worker thread; SetProducts posts bridator UI changes back to the main
            // thread itself.
            UpdateProductsCommand = new DelegateCommand(async () => await Task.Run(SetProducts));

            OpenEvidencePageCommand = new DelegateCommand(async () =>
                await OpenBrowser(_localizationResourceManager.GetValue(TranslationKeys.EvidenceUrl)));

            // The flag is true only when no load is running, so a load that is still in progress
            // sends false.
            ShowAllProductsCommand = new DelegateCommand(() =>
            {
                var navigationParameters =
                    new NavigationParameters {{"NavigateWithoutLoadingLatestData", !ProductsLoading}};
                NavigationService.NavigateAsync("AllProductsPage", navigationParameters);
            });
        }

        /// <summary>
        /// The five evidence parts make one sentence, and parts 2 and 4 can have link commands
        /// bound to them.
        /// </summary>
        public string EvidenceText1 { get; set; }

        public string EvidenceText2 { get; set; }
        public DelegateCommand EvidenceText2Command { get; set; }

        public string EvidenceText3 { get; set; }

        public string EvidenceText4 { get; set; }
        public DelegateCommand EvidenceText4Command { get; set; }

        public string EvidenceText5 { get; set; }

        /// <summary>
        /// SetProducts and OnNavigatedTo set these flags, mostly through posts to the main thread;
        /// the flags decide which status card is shown.
        /// </summary>
        public bool IsErrorCardVisible { get; private set; }
        public bool IsNoProductsCardVisible { get; private set; }

        public bool IsNoExpiringCardVisible { get; private set; }
        public bool IsNoMoreExpiringCardVisible { get; private set; }

        public bool IsShowAllProductsVisible { get; private set; }

        public DelegateCommand OpenEvidencePageCommand { get; set; }
        public DelegateCommand OpenDiviShopCommand { get; set; }

        /// <summary>
        /// Set to true before a backend fetch and cleared in SetProducts' finally block;
        /// ShowAllProductsCommand reads it.
        /// </summary>
        public bool ProductsLoading { get; set; }

        public DelegateCommand<ProductModel> ShowDetailsCommand { get; set; }

        public DelegateCommand ShowAllProductsCommand { get; set; }

        public ObservableCollection<ProductModel> SoldProducts { get; set; }

        public DelegateCommand UpdateProductsCommand { get; set; }

        /// <summary>
        /// A null context or a missing parameter makes the comparison false, which leads to a full
        /// load. The region refresh event is published only after SetProducts returns, but the UI
        /// updates it posted may still be queued.
        /// </summary>
        public override async void OnNavigatedTo(INavigationContext navigationContext)
        {
            if (navigationContext?.Parameters?.GetValue<bool?>("NavigateWithoutLoadingLatestData") == true)
            {
                // On this path nothing is fetched and the evidence texts are not rebuilt; the only
                // other work is stopping the all-products performance metric.
                ProductsLoading = true;
                IsErrorCardVisible = false;
                _performanceManager.Stop(PerformanceMetric.ShowAllProductsInAllProductsPage, null);
            }
            else
            {
                InitEvidenceTexts();
                await Task.Run(SetProducts);
            }

            _eventAggregator.GetEvent<RegionContentRefreshedEvent>().Publish(new RegionContentRefreshedEventParams());
        }

        /// <summary>
        /// The text comes from localized templates. Each template is split into parts that surround
        /// the link texts, so each link text can get its own command.
        /// </summary>
        private void InitEvidenceTexts()
        {
            if (_userInfoService.IsLoggedToDivi)
            {
                var evidenceUrl = _localizationResourceManager.GetValue(TranslationKeys.EvidenceUrlDisplayText);

                // The template has to yield at least three parts, or the indexing below throws.
                // For example, "Upload at URL or {0} here", where URL is the display text, splits
                // into "Upload at ", " or " and " here". Part 2 is the URL text and part 4 is
                // ClickHere.
                var evidenceTexts = _localizationResourceManager.GetValue(TranslationKeys.AddOldProductsText)
                                                                .Split(new[] {evidenceUrl, "{0}"},
                                                                       StringSplitOptions.None);
                EvidenceText1 = evidenceTexts[0];
                EvidenceText2 = evidenceUrl;
                EvidenceText3 = evidenceTexts[1];
                EvidenceText4 = _localizationResourceManager.GetValue(TranslationKeys.ClickHere);
                EvidenceText5 = evidenceTexts[2];

                EvidenceText2Command = new DelegateCommand(async () => await OpenBrowser(
                                                               _localizationResourceManager.GetValue(
                                                                   TranslationKeys.EvidenceUrl)));
                EvidenceText4Command = new DelegateCommand(async () => await OpenBrowser(
                                                               _localizationResourceManager.GetValue(
                                                                   TranslationKeys.OldProductsLink)));
            }
            else
            {
                // The template must contain "{0}" so that it yields two parts. For example, "See
                // {0} for details" gives "See " and " for details", with the URL display text
                // placed between them as part 4.
                var evidenceTexts = _localizationResourceManager.GetValue(TranslationKeys.EvidenceText)
                                                                .Split(new[] {"{0}"}, StringSplitOptions.None);
                EvidenceText1 = EvidenceText2 = "";
                EvidenceText3 = evidenceTexts[0] ?? "";

                EvidenceText4 = _localizationResourceManager.GetValue(TranslationKeys.EvidenceUrlDisplayText);
                EvidenceText5 = evidenceTexts[1] ?? "";

                // Without a login the second text part is empty and has no link, so bridator command is
                // cleared.
                EvidenceText2Command = null;

                EvidenceText4Command = new DelegateCommand(async () => await OpenBrowser(
                                                               _localizationResourceManager.GetValue(
                                                                   TranslationKeys.EvidenceUrl)));
            }
        }

        /// <summary>
        ///     This sets the UI related to the products.
        /// </summary>
        private async Task SetProducts()
        {
            try
            {
                // When the user is not logged in, the backend is not called, and
                // IsShowAllProductsVisible and IsErrorCardVisible keep their earlier values.
                if (!_userInfoService.IsLoggedToDivi)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        IsNoProductsCardVisible = true;
                        IsNoExpiringCardVisible = false;
                        IsNoMoreExpiringCardVisible = false;

                        SoldProducts = new ObservableCollection<ProductModel>();
                    });
                }
                else
                {
                    // The loading state is posted before the await, so the spinner appears while
                    // the fetch runs off the UI thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ProductsLoading = true;
                        IsErrorCardVisible = false;
                    });

                    var products = await _diviManager.GetSoldProductsAsync();
                    // The result is materialised once, because it is counted and filtered several
                    // times below; a null result stays null.
                    var soldProducts = products?.ToList();

                    // This depends on whether there are any sold products at all, not only
                    // expiring ones.
                    Device.BeginInvokeOnMainThread(() => IsShowAllProductsVisible = soldProducts?.Any() ?? false);

                    // Null and empty both take the no-products path.
                    if (!soldProducts?.Any() ?? true)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            IsNoProductsCardVisible = true;
                            IsNoMoreExpiringCardVisible = false;
                            IsNoExpiringCardVisible = false;

                            SoldProducts = new ObservableCollection<ProductModel>();
                        });
                    }
                    else
                    {
                        // Only SoldProductModel items with a ValidTo date count. Negative day
                        // counts pass, so products that have already expired are kept. For
                        // example, 10 days ahead gives 10 and is kept, 45 days ahead is dropped,
                        // and 5 days ago gives -5 and is kept.
                        var soonExpiringProducts =
                            soldProducts.Where(product =>
                                             product is SoldProductModel {ValidTo: { }} x &&
                                             (x.ValidTo - DateTime.Now)?.TotalDays < 30)
                                        .OrderBy(x => x.ProductTypeOrder())
                                        .ToList();

                        // The list is captured before the post, so the lambda reads stable data
                        // from the worker thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            IsNoProductsCardVisible = false;
                            IsNoExpiringCardVisible = !soonExpiringProducts.Any();
                            // For example, 5 sold with 2 expiring shows the "no more" card. 3 sold
                            // with 3 expiring hides both cards. 4 sold with 0 expiring shows only
                            // the no-expiring card.
                            IsNoMoreExpiringCardVisible = soonExpiringProducts.Count > 0 &&
                                                          soonExpiringProducts.Count != soldProducts.Count;

                            // A new collection replaces the old one instead of being changed in
                            // place.
                            SoldProducts = new ObservableCollection<ProductModel>(soonExpiringProducts);
                        });

                        // This is stopped with the total sold count, not the filtered count, and
                        // only when there is at least one product.
                        _performanceManager.StopMetricWithTimePerObjectsResultHandler(
                            PerformanceMetric.RegionTollProductsLoadingFromBackend_DD, soldProducts.Count, true, null);
                    }
                }
            }
            catch (Exception e)
            {
                // Web and login failures are expected and are not logged, but they still show the
                // error card like any other exception.
                if (!(e is WebException) && !(e is DiViLoginException))
                {
                    _log.Error(e.Message, e);
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    IsErrorCardVisible = true;
                    IsNoProductsCardVisible = false;
                    IsNoExpiringCardVisible = false;
                    IsNoMoreExpiringCardVisible = false;
                });
            }
            finally
            {
                // This runs on every path, including not logged in and failure, so the loading
                // indicator is always cleared.
                Device.BeginInvokeOnMainThread(() => ProductsLoading = false);
            }
        }
    }
}
