/*
 * Loads the signed-in user's sold products and splits them into two bound lists: those ending
 * within 30 days and all the rest. Navigation, RefreshCommand and UpdateProductsCommand all run
 * SetProducts on a worker thread through Task.Run. SetProducts fetches from the DiVi manager and
 * posts every bindable change back to the main thread. The loading flag, the error card and the
 * two section visibility flags are shared state that each load resets. Selecting a product fills
 * SelectedProductDetails and opens a bottom sheet, whose commands download a wallet file or open
 * the shop.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Exceptions;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.ProductsModule.ViewModels
{
    [Description("All Products page")]
    public class AllProductsPageViewModel : ViewModelBase
    {
        #region Private variables

        /// <summary>
        /// Supplies the sold products for the lists and the wallet download response used by
        /// DownloadWalletFile.
        /// </summary>
        private readonly IDiviManager _diviManager;
        private readonly IUserInfoService _userInfoService;
        private readonly IPerformanceManager _performanceManager;

        /// <summary>
        /// Replaced with a new collection on each load instead of being edited in place, so the
        /// bound list refreshes through PropertyChanged.
        /// </summary>
        private ObservableCollection<ProductModel> expiringProducts;
        private bool isErrorCardVisible;
        private bool isExpiringProductsVisible;
        private bool isNotExpiringProductsVisible;
        private DelegateCommand openDiviShopCommand;
        private bool productsLoading;
        private ObservableCollection<ProductModel> restProducts;
        private ProductModel selectedProductDetails;
        private DelegateCommand<ProductModel> showDetailsCommand;
        private bool showProductDetailsBottomSheet;
        private DelegateCommand updateProductsCommand;
        private DelegateCommand<string> productDetailsViewDownloadWalletFileCommand;
        private DelegateCommand productDetailsViewOpenShopCommand;
        #endregion

        #region Public variables

        public ObservableCollection<ProductModel> ExpiringProducts
        {
            get => expiringProducts;
            set
            {
                // ObservableCollection does not override Equals, so this compares references. Any
                // newly built collection raises the notification, even one with the same items or
                // an empty one.
                if (Equals(ExpiringProducts, value))
                    return;

                expiringProducts = value;
                OnPropertyChanged(nameof(ExpiringProducts));
            }
        }

        public bool IsErrorCardVisible
        {
            get => isErrorCardVisible;
            // Only this class sets the three visibility flags. They change on a successful load or
            // in the error paths of SetProducts and OnNavigatedTo.
            private set
            {
                if (isErrorCardVisible == value) return;
                isErrorCardVisible = value;
                OnPropertyChanged(nameof(IsErrorCardVisible));
            }
        }

        public bool IsExpiringProductsVisible
        {
            get => isExpiringProductsVisible;
            private set
            {
                if (isExpiringProductsVisible == value) return;
                isExpiringProductsVisible = value;
                OnPropertyChanged(nameof(IsExpiringProductsVisible));
            }
        }

        public bool IsNotExpiringProductsVisible
        {
            get => isNotExpiringProductsVisible;
            private set
            {
                if (isNotExpiringProductsVisible == value) return;
                isNotExpiringProductsVisible = value;
                OnPropertyChanged(nameof(IsNotExpiringProductsVisible));
            }
        }

        public DelegateCommand OpenDiviShopCommand
        {
            get => openDiviShopCommand;
            set
            {
                if (Equals(openDiviShopCommand, value))
                    return;

                openDiviShopCommand = value;
                OnPropertyChanged(nameof(OpenDiviShopCommand));
            }
        }

        /// <summary>
        /// True only while a logged-in fetch is running. The finally block in SetProducts clears it
        /// on every exit path.
        /// </summary>
        public bool ProductsLoading
        {
            get => productsLoading;
            set
            {
                if (productsLoading == value) return;
                productsLoading = value;
                OnPropertyChanged(nameof(ProductsLoading));
            }
        }

        public ObservableCollection<ProductModel> RestProducts
        {
            get => restProducts;
            set
            {
                if (Equals(RestProducts, value))
                    return;

                restProducts = value;
                OnPropertyChanged(nameof(RestProducts));
            }
        }

        public ProductModel SelectedProductDetails
        {
            get => selectedProductDetails;
            set
            {
                if (Equals(selectedProductDetails, value))
                    return;

                selectedProductDetails = value;
                OnPropertyChanged(nameof(SelectedProductDetails));
            }
        }

        public DelegateCommand<ProductModel> ShowDetailsCommand
        {
            get => showDetailsCommand;
            set
            {
                if (Equals(ShowDetailsCommand, value))
                    return;

                showDetailsCommand = value;
                OnPropertyChanged(nameof(ShowDetailsCommand));
            }
        }

        public bool ShowProductDetailsBottomSheet
        {
            get => showProductDetailsBottomSheet;
            set
            {
                // This same-value guard is why ShowProductDetails sets the flag to false before
                // setting it to true.
                if (showProductDetailsBottomSheet == value) return;
                showProductDetailsBottomSheet = value;
                OnPropertyChanged(nameof(ShowProductDetailsBottomSheet));
            }
        }

        public DelegateCommand UpdateProductsCommand
        {
            get => updateProductsCommand;
            set
            {
                if (Equals(updateProductsCommand, value))
                {
                    return;
                }

                updateProductsCommand = value;

                OnPropertyChanged(nameof(UpdateProductsCommand));
            }
        }

        #endregion

        #region ProductDetailsView

        public DelegateCommand<string> ProductDetailsViewDownloadWalletFileCommand
        {
            get => productDetailsViewDownloadWalletFileCommand;
            set
            {
                if (Equals(ProductDetailsViewDownloadWalletFileCommand, value))
                {
                    return;
                }

                productDetailsViewDownloadWalletFileCommand = value;

                OnPropertyChanged(nameof(ProductDetailsViewDownloadWalletFileCommand));
            }
        }

        public DelegateCommand ProductDetailsViewOpenShopCommand
        {
            get => productDetailsViewOpenShopCommand;
            set
            {
                if (Equals(productDetailsViewOpenShopCommand, value))
                {
                    return;
                }

                productDetailsViewOpenShopCommand = value;

                OnPropertyChanged(nameof(ProductDetailsViewOpenShopCommand));
            }
        }

        #endregion

        #region Constructors

        public AllProductsPageViewModel(
            ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            IThemeService themeService,
            IAccessibilityService accessibilityService,
            IDiviManager diviManager,
            IUserInfoService userInfoService,
            IPageDialogService pageDialogService,
            IBrowserProxy browser,
            IPerformanceManager performanceManager)
            : base(log, navigationService, matomoAnalytics, eventAggregator, themeService,
                accessibilityService, null, browser, pageDialogService)
        {
            _diviManager = diviManager;
            _userInfoService = userInfoService;
            _performanceManager = performanceManager;
            // Base-class property that shows the refresh button, which is bound to RefreshCommand
            // below.
            IsRefreshButtonVisible = true;

            RefreshCommand = new DelegateCommand(async () =>
            {
                // Runs the load off the UI thread. SetProducts marshals its own property changes
                // back, so the command does not have to.
                await Task.Run(SetProducts);
            });

            ShowDetailsCommand = new DelegateCommand<ProductModel>(ShowProductDetails);

            OpenDiviShopCommand = new DelegateCommand(async () =>
            {
                await OpenFenrevoShopAsync();
            });

            // Performs the same load as RefreshCommand under a second binding name.
            UpdateProductsCommand = new DelegateCommand(async () =>
            {
                await Task.Run(SetProducts);
            });

            // The command does not wait for the download. DownloadWalletFile catches only network
            // and DiVi login errors; any other exception stays inside the discarded task.
            ProductDetailsViewDownloadWalletFileCommand = new DelegateCommand<string>(ticketId =>
            {
                _ = Task.Run(async () =>
                {
                    await DownloadWalletFile(ticketId);
                });
            });

            ProductDetailsViewOpenShopCommand = new DelegateCommand(async () =>
            {
                await OpenFenrevoShopAsync();
            });
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Declared async void because the base override returns void. A caller cannot observe its
        /// exceptions, so failures are handled in the catch below. SetProducts already catches its
        /// own errors, so this catch mostly covers the base call.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                base.OnNavigatedTo(parameters);
                // Hides an error card left over from an earlier visit before the new load starts.
                IsErrorCardVisible = false;
                await Task.Run(SetProducts);
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
                ProductsLoading = false;
                IsErrorCardVisible = true;
                IsExpiringProductsVisible = false;
                IsNotExpiringProductsVisible = false;
            }
        }

        private async Task SetProducts()
        {
            try
            {
                // Started on every load but stopped only on the successful path, with the product
                // count. The early returns and the exception paths leave it unstopped.
                _performanceManager.StartMetricWithTimePerObjectsResultHandler(PerformanceMetric.RegionTollProductsLoadingFromBackend_DD);

                // When the user is not logged in, both lists become empty and the section flags
                // keep their old values. The finally block still runs.
                if (!_userInfoService.IsLoggedToDivi)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ExpiringProducts = new ObservableCollection<ProductModel>();
                        RestProducts = new ObservableCollection<ProductModel>();
                    });

                    return;
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    ProductsLoading = true;
                    IsErrorCardVisible = false;
                });

                // ToList evaluates the result once; a null response stays null through the
                // null-conditional.
                var soldProducts = (await _diviManager.GetSoldProductsAsync())?.ToList();

                // Matches both a null list and an empty one, so either case leaves the two lists
                // empty.
                if (soldProducts is not { Count: > 0 })
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ExpiringProducts = new ObservableCollection<ProductModel>();
                        RestProducts = new ObservableCollection<ProductModel>();
                    });

                    return;
                }

                // Only a SoldProductModel with a ValidTo counts as expiring. For example, ValidTo
                // 10 days away gives 10 < 30 (expiring), 45 days away goes to the rest, and
                // already expired items (negative days) also count as expiring. This query is
                // deferred, so DateTime.Now is read each time it is enumerated, including inside
                // the main-thread lambda below.
                var soonExpiringProducts = soldProducts.Where(product => product is SoldProductModel { ValidTo: not null } soldProduct && (soldProduct.ValidTo - DateTime.Now)?.TotalDays < 30)
                    .OrderBy(x => x.ProductTypeOrder());

                // Except has set semantics, so duplicate entries under Equals appear once in the
                // rest list. Every product that is not a SoldProductModel or has no ValidTo ends
                // up here.
                var restProducts = soldProducts.Except(soonExpiringProducts).OrderBy(x => x.ProductTypeOrder());

                Device.BeginInvokeOnMainThread(() =>
                {
                    // The deferred queries run again here on the main thread. The flags and the
                    // collections are built from separate enumerations of them.
                    IsExpiringProductsVisible = soonExpiringProducts.Any();
                    IsNotExpiringProductsVisible = restProducts.Any();
                    ExpiringProducts = new ObservableCollection<ProductModel>(soonExpiringProducts);
                    RestProducts = new ObservableCollection<ProductModel>(restProducts);
                });

                _performanceManager.StopMetricWithTimePerObjectsResultHandler(PerformanceMetric.RegionTollProductsLoadingFromBackend_DD, soldProducts.Count);
            }
            catch (Exception ex) when (ex is WebException or DiViLoginException)
            {
                // Network and DiVi login failures show the error card without being logged. Any
                // other exception is logged in the next catch before the same UI change.
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsErrorCardVisible = true;
                    IsExpiringProductsVisible = false;
                    IsNotExpiringProductsVisible = false;
                });
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);

                Device.BeginInvokeOnMainThread(() =>
                {
                    IsErrorCardVisible = true;
                    IsExpiringProductsVisible = false;
                    IsNotExpiringProductsVisible = false;
                });
            }
            finally
            {
                // Runs after the early returns as well, so the spinner never stays on.
                Device.BeginInvokeOnMainThread(() =>
                {
                    ProductsLoading = false;
                });
            }
        }
        /// <summary>
        /// The browser opens only when the response is non-null and bridator ErrorCode is 0. Any other
        /// result is silently ignored.
        /// </summary>
        private async Task DownloadWalletFile(string ticketId)
        {
            try
            {
                var response = await _diviManager.GetWalletTicketDownloadAsync(ticketId);

                // A null response or any nonzero ErrorCode fails this test, so nothing happens for
                // those results.
                if (response?.ErrorCode == 0)
                {
                    // The method runs inside Task.Run, so the browser is opened through the main
                    // thread and this await waits for the open call to finish.
                    await Device.InvokeOnMainThreadAsync(async () =>
                   {
                       // The service URL loses its trailing slashes and is joined to response.Url
                       // with exactly one slash. A base ending in "/" plus Url "t/1" gives base +
                       // "/t/1"; a Url that starts with "/" still yields a double slash.
                       await _browserProxy.OpenAsync($"{_settings.Global().DiViServiceUrl.TrimEnd('/')}/{response.Url}");
                   });
                }
            }
            catch (WebException)
            {
                // Only the message is logged here, not the exception, and the user sees no
                // feedback.
                _log.Error("It's not possible to download a wallet ticket due to the network failer");
            }
            catch (DiViLoginException)
            {
                _log.Error("It's not possible to download a wallet ticket due to expired session");
            }
        }

        /// <summary>
        /// Bound through ShowDetailsCommand; the model passed in becomes the content of the details
        /// sheet.
        /// </summary>
        private void ShowProductDetails(ProductModel model)
        {
            SelectedProductDetails = model;
            // Base-class flag for the sheet container, set before the content flag so both are
            // shown.
            IsBottomSheetVisible = true;
            // Toggling to false first forces a change notification even when the sheet flag is
            // already true, so selecting a second product opens the sheet again.
            ShowProductDetailsBottomSheet = false;
            ShowProductDetailsBottomSheet = true;
        }

        #endregion
    }
}
