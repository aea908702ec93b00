/*
 * Hosts the webcam tabs for favorites, close-by and street navigation, and navigates the region
 * that belongs to the selected tab. SelectedTabIndex indexes _tabs, and a change to it goes
 * through the OnPropertyChanged override, which prepares the page, refreshes the region and resets
 * the snack bar. On the first appearance the page picks the favorites tab for a Civi-signed-in
 * user and the close-by tab otherwise. It listens for ApplicationInitializedEvent until it
 * disappears. Every region navigation passes the bootstrapper's WebCamsInitialized flag as
 * DataInitialized.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Prism;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Regions;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.WebCamModule.ViewModels
{
    
    [System.ComponentModel.Description(@"Webcams page")]
    public class WebCamStartPageViewModel : ViewModelBase, IActiveAware
    {
        /// <summary>
        /// The list order fixes the tab indices: 0 is favorites, 1 is close-by and 2 is street
        /// navigation. Names coming from FilterCommand and _selectedRegionViewName are looked up
        /// here and must match an entry.
        /// </summary>
        private static readonly IList<string> _tabs = new List<string> { "WebCamFavoritesView", "WebCamCloseByView", "WebCamStreetNavigationView" };
        private readonly IBootstrapper _bootstrapper;
        private readonly ICiviManager _civiManager;
        private readonly IPerformanceManager _performanceManager;
        private readonly SingleExecutionGuard _singleExecutionGuard;
        private SubscriptionToken _bootstrapperInitializedEventToken;
        /// <summary>
        /// Set to true on the first ApplicationInitializedEvent that finds webcams initialized and
        /// never reset here, so that path refreshes the region at most once per instance.
        /// </summary>
        private bool _wasInitializationEventTriggered;
        /// <summary>
        /// Defaults to 0, which is the favorites tab.
        /// </summary>
        private int selectedTabIndex;
        private DelegateCommand<MenuNavigationModel> filterCommand;
        private bool isActive;

        public WebCamStartPageViewModel(ILoggerProxy log,
                                     INavigationServiceProxy navigationService,
                                     IMatomoAnalyticsDecorator matomoAnalytics,
                                     IEventAggregator eventAggregator,
                                     LocalizationResourceManager localizationResourceManager,
                                     IRegionManager regionManager,
                                     IThemeService themeService,
                                     IAccessibilityService accessibilityService,
                                     IBootstrapper bootstrapper,
                                     IPerformanceManager performanceManager,
                                     ISettings settings,
                                     ICiviManager civiManager
        ) : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, regionManager, accessibilityService, settings)
        {
            _bootstrapper = bootstrapper;
            _performanceManager = performanceManager;
            _singleExecutionGuard = new SingleExecutionGuard();
            _civiManager = civiManager;

            Title = localizationResourceManager.GetValue(TranslationKeys.Webcams);

            FilterCommand = new DelegateCommand<MenuNavigationModel>(ActivateAndFilterRegion);
        }


        public int SelectedTabIndex
        {
            get
            {
                return selectedTabIndex;
            }

            set
            {
                // An unchanged index raises nothing, so PreparePage and RefreshPages do not run
                // from here in that case.
                if (selectedTabIndex == value)
                {
                    return;
                }

                selectedTabIndex = value;
                OnPropertyChanged(nameof(SelectedTabIndex));
            }
        }

        public event EventHandler IsActiveChanged;

        public DelegateCommand<MenuNavigationModel> FilterCommand
        {
            get => filterCommand;
            set
            {
                if (Equals(filterCommand, value))
                    return;

                filterCommand = value;
                OnPropertyChanged(nameof(FilterCommand));
            }
        }

        public bool IsActive
        {
            get => isActive;
            set
            {
                if (isActive == value)
                    return;
                isActive = value;
                OnPropertyChanged(nameof(IsActive));
            }
        }

        public override bool PageIsTab => true;

        public override async void OnAppearing()
        {
            try
            {
                _performanceManager.Start(PerformanceMetric.WebCamsStartPageLoading_FX);

                base.OnAppearing();

                // The page subscribes on every appearance and unsubscribes by token in
                // OnDisappearing, and each new subscription overwrites the stored token.
                _bootstrapperInitializedEventToken = _eventAggregator.GetEvent<ApplicationInitializedEvent>().Subscribe((_) =>
                {
                    if (_bootstrapper.AppInitState.WebCamsInitialized && !_wasInitializationEventTriggered)
                    {
                        _wasInitializationEventTriggered = true;
                        _singleExecutionGuard.RunAction(RefreshPages);
                    }
                });

                // An already chosen view name skips the Civi login check and keeps that tab.
                if (_selectedRegionViewName == null)
                {
                    await InitializeWebcamPage();
                }

                // This call is still needed after InitializeWebcamPage. Example: with the default
                // index 0 and a signed-in user, the favorites view maps to index 0 and the setter
                // returns early, so this call is what navigates the region.
                _singleExecutionGuard.RunAction(RefreshPages);

                _performanceManager.Stop(PerformanceMetric.WebCamsStartPageLoading_FX);

                TrackTabAppearing($"WebCamStart");
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            // Pairs with the subscription made in OnAppearing, so a hidden page no longer reacts
            // to initialization events.
            _eventAggregator.GetEvent<ApplicationInitializedEvent>().Unsubscribe(_bootstrapperInitializedEventToken);
        }

        /// <summary>
        /// Every setter in this class passes its own property name, so only a SelectedTabIndex
        /// change triggers the extra tab work below.
        /// </summary>
        public override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            // CLEAR ERROR STATUS FOR FUTURE CALLS
            if (propertyName == nameof(SelectedTabIndex))
            {
                PreparePage();
                RefreshPages();
                HandleSnackBarMessage(null, null, null, false);
            }
        }

        private void ActivateAndFilterRegion(MenuNavigationModel selectedWebNavElement)
        {
            // A null selection is ignored. Otherwise the element's Name is turned into a tab index
            // through _tabs.
            if (selectedWebNavElement != null)
                SelectedTabIndex = _tabs.IndexOf(selectedWebNavElement.Name);
        }

        private async Task InitializeWebcamPage()
        {
            try
            {
                bool isLoggedToCivi = await _civiManager.IsUserLoggedInAsync();
                // First time there is no followup, so display right region
                if (_selectedRegionViewName == null)
                {
                    // Chooses favorites when the user is signed in to Civi and close-by otherwise.
                    // If the login check throws, the error is logged and the tab index is left
                    // unchanged.
                    _selectedRegionViewName = isLoggedToCivi ? "WebCamFavoritesView" : "WebCamCloseByView";
                }

                SelectedTabIndex = _tabs.IndexOf(_selectedRegionViewName);
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }

        private INavigationParameters PrepareNavigationParameters()
        {
            NavigationParameters navigationParameters = new NavigationParameters();

            // The flag is read on each call, so a region navigated after initialization has
            // finished receives true.
            navigationParameters.Add("DataInitialized", _bootstrapper.AppInitState.WebCamsInitialized);


            return navigationParameters;
        }
        private void RefreshPages()
        {
            // The work is posted to the main thread, and the tab index is read when the callback
            // runs, not when RefreshPages is called. Only the selected tab's own region is
            // navigated, and the other regions are left as they are.
            Device.BeginInvokeOnMainThread(() =>
            {
                string viewName = _tabs[SelectedTabIndex];

                switch (viewName)
                {
                    case "WebCamFavoritesView":
                        NavigateInsideRegion("WebCamFavoriteRegion", "WebCamFavoritesView", PrepareNavigationParameters());
                        break;
                    case "WebCamCloseByView":
                        NavigateInsideRegion("WebCamCloseByRegion", "WebCamCloseByView", PrepareNavigationParameters());
                        break;
                    case "WebCamStreetNavigationView":
                        NavigateInsideRegion("WebCamStreetRegion", "WebCamStreetNavigationView", PrepareNavigationParameters());
                        break;
                }
            });
        }
    }
}
