/*
 * Drives a two-tab rest-area page. It keeps the selected tab, a list of filter options and a query
 * built from them, and shows the matching view inside a named region for that tab. Tab changes, a
 * confirmed filter, navigation to the page and a one-time application-initialized event all lead
 * to RefreshPages, which hands the current query and the rest-areas init flag to the region view.
 * The filter sheet opens through a published event that this view model also handles, and the
 * handlers added in OnAppearing are removed in OnDisappearing.
 */
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Performance;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.RestAreasModule.Constants;
using BRIDATOR.FENREVO.Unterwegs.RestAreasModule.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.RestAreasModule.Views;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Regions;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BRIDATOR.FENREVO.Unterwegs.RestAreasModule.ViewModels;

/// <summary>
/// Filter state lives in two places: FilterItems holds what the user ticked, and _queryBuilder
/// holds what was last confirmed. The two only match after ExecuteSearch runs.
/// </summary>
[Description("Rest stations page")]
public class RestAreasStartPageViewModel : ViewModelBase
{
    #region Fields

    /// <summary>
    /// Read for AppInitState.RestAreasInitialized, both to gate the one-time refresh and to tell
    /// region views whether data is ready.
    /// </summary>
    private readonly IBootstrapper _bootstrapper;
    /// <summary>
    /// Prefix of embedded resource names for the filter icons. Each item's icon is this prefix plus
    /// bridator file name.
    /// </summary>
    private readonly string _picPath = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Filter.";
    /// <summary>
    /// Brackets the subscription work in OnAppearing as the RestAreasStartPageLoading_FX metric.
    /// </summary>
    private readonly IPerformanceManager _performanceManager;
    /// <summary>
    /// Only the refresh raised by the application-initialized event goes through this guard; the
    /// other RefreshPages calls run directly.
    /// </summary>
    private readonly SingleExecutionGuard _singleExecutionGuard;
    /// <summary>
    /// Kept so OnDisappearing can unsubscribe the handler added in OnAppearing; each appearance
    /// overwrites it.
    /// </summary>
    private SubscriptionToken _bootstrapperInitializedEventToken;
    /// <summary>
    /// Only ExecuteSearch builds this, and region views receive it as the QueryBuilder parameter;
    /// it stays null until a filter is first confirmed.
    /// </summary>
    private QueryBuilder<ParkingInfoModel> _queryBuilder;
    private SubscriptionToken _showBottomSheetFilterEventToken;
    /// <summary>
    /// Order matters, because a tab's position here is its SelectedTabIndex: 0 is the close-by view
    /// and 1 is the street navigation view. The list is static, so every instance shares it.
    /// </summary>
    private static readonly IList<string> _tabs = new List<string>
    {
        RestAreasNames.RestAreasCloseByView,
        RestAreasNames.RestAreasStreetNavigationView,
    };

    /// <summary>
    /// Set once the initialized event has triggered a refresh and never cleared here, so later
    /// events of that kind are ignored for this instance.
    /// </summary>
    private bool _wasInitializationEventTriggered;
    /// <summary>
    /// Index into _tabs; RefreshPages reads it to choose the region and view.
    /// </summary>
    private int _selectedTabIndex;
    private DelegateCommand _backCommand;
    private ICommand _cancelFilterCommand;
    private bool _canWebcamsBeInitialized;
    private ICommand _confirmFilterCommand;
    private DelegateCommand<MenuNavigationModel> _filterCommand;
    private IList<ParkingInfoModel> _filteredParkingInfo;
    private ObservableCollection<FilterItemModel> _filterItems;
    private bool _isLoggedIntoCivi;
    private ICommand _openFilterCommand;
    /// <summary>
    /// Backs ShowFilterBottomSheet, a flag separate from the inherited IsBottomSheetVisible.
    /// OpenFilter and BackCommand change this one, while ShowFilter, CancelFilterCommand and
    /// ExecuteSearch change the other.
    /// </summary>
    private bool _bShowFilterBottomSheet;
    private NavigationManager<ParkingInfoModel> _restAreaNavigator = new NavigationManager<ParkingInfoModel>();

    #endregion Fields

    #region Ctors

    public RestAreasStartPageViewModel(
        ILoggerProxy log,
        INavigationServiceProxy navigationService,
        IMatomoAnalyticsDecorator matomoAnalytics,
        IEventAggregator eventAggregator,
        LocalizationResourceManager localizationResourceManager,
        IRegionManager regionManager,
        IThemeService themeService,
        IAccessibilityService accessibilityService,
        IBootstrapper bootstrapper,
        IPerformanceManager performanceManager,
        ISettings settings = null)
        : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, regionManager, accessibilityService, settings)
    {
        _bootstrapper = bootstrapper;
        _performanceManager = performanceManager;
        _singleExecutionGuard = new SingleExecutionGuard();
        Title = localizationResourceManager.GetValue(TranslationKeys.RestAreas);
        IsFilterButtonVisible = true;
        // FilterCommand selects a tab by the menu item's name, OpenFilterCommand shows the sheet
        // and ConfirmFilterCommand applies the ticked filters.
        FilterCommand = new DelegateCommand<MenuNavigationModel>(ActivateAndFilterRegion);
        OpenFilterCommand = new DelegateCommand(OpenFilter);
        ConfirmFilterCommand = new DelegateCommand(ExecuteSearch);
        // Cancel only hides the sheet. The ticks stay as set but _queryBuilder is not rebuilt, so
        // they take effect only at the next confirm.
        CancelFilterCommand = new DelegateCommand(
            () =>
            {
                IsBottomSheetVisible = false;
            });
        // Back clears ShowFilterBottomSheet and leaves IsBottomSheetVisible as it is.
        BackCommand = new DelegateCommand(
            () =>
            {
                ShowFilterBottomSheet = false;
            });
        // Filling FilterItems here lets ExecuteSearch iterate it as soon as the view model exists.
        InitFilterList();
    }

    #endregion Ctors

    #region Properties

    public int SelectedTabIndex
    {
        get => _selectedTabIndex;
        // Only a real change raises PropertyChanged, and the OnPropertyChanged override turns that
        // into a refresh, so assigning the same index does not reload the region.
        set
        {
            if (_selectedTabIndex == value)
            {
                return;
            }

            _selectedTabIndex = value;
            OnPropertyChanged();
        }
    }

    public DelegateCommand BackCommand
    {
        get => _backCommand;
        set
        {
            if (Equals(_backCommand, value))
            {
                return;
            }

            _backCommand = value;
            OnPropertyChanged();
        }
    }

    public ICommand CancelFilterCommand
    {
        get => _cancelFilterCommand;
        set
        {
            if (Equals(_cancelFilterCommand, value))
            {
                return;
            }

            _cancelFilterCommand = value;
            OnPropertyChanged();
        }
    }

    public bool CanWebcamsBeInitialized
    {
        get => _canWebcamsBeInitialized;
        set
        {
            if (_canWebcamsBeInitialized == value)
            {
                return;
            }

            _canWebcamsBeInitialized = value;
            OnPropertyChanged();
        }
    }

    public ICommand ConfirmFilterCommand
    {
        get => _confirmFilterCommand;
        set
        {
            if (Equals(_confirmFilterCommand, value))
            {
                return;
            }

            _confirmFilterCommand = value;
            OnPropertyChanged();
        }
    }

    public DelegateCommand<MenuNavigationModel> FilterCommand
    {
        get => _filterCommand;
        set
        {
            if (Equals(FilterCommand, value))
            {
                return;
            }

            _filterCommand = value;
            OnPropertyChanged();
        }
    }

    public IList<ParkingInfoModel> FilteredParkingInfo
    {
        get => _filteredParkingInfo;
        set
        {
            if (Equals(FilteredParkingInfo, value))
            {
                return;
            }

            _filteredParkingInfo = value;
            OnPropertyChanged();
        }
    }

    public ObservableCollection<FilterItemModel> FilterItems
    {
        get => _filterItems;
        set
        {
            if (Equals(FilterItems, value))
            {
                return;
            }

            _filterItems = value;
            OnPropertyChanged();
        }
    }

    public bool IsLoggedIntoCivi
    {
        get => _isLoggedIntoCivi;
        set
        {
            if (_isLoggedIntoCivi == value)
            {
                return;
            }

            _isLoggedIntoCivi = value;
            OnPropertyChanged();
        }
    }

    public ICommand OpenFilterCommand
    {
        get => _openFilterCommand;
        set
        {
            if (Equals(_openFilterCommand, value))
            {
                return;
            }

            _openFilterCommand = value;
            OnPropertyChanged();
        }
    }

    public NavigationManager<ParkingInfoModel> RestAreaNavigator
    {
        get => _restAreaNavigator;
        set
        {
            if (Equals(RestAreaNavigator, value))
            {
                return;
            }

            _restAreaNavigator = value;
            OnPropertyChanged();
        }
    }

    public bool ShowFilterBottomSheet
    {
        get => _bShowFilterBottomSheet;
        set
        {
            if (_bShowFilterBottomSheet == value)
            {
                return;
            }

            _bShowFilterBottomSheet = value;
            OnPropertyChanged();
        }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Subscribes two handlers each time the page appears; any exception is logged and not
    /// rethrown.
    /// </summary>
    public override void OnAppearing()
    {
        try
        {
            _performanceManager.Start(PerformanceMetric.RestAreasStartPageLoading_FX);
            base.OnAppearing();

            // OpenFilter publishes this same event, so opening the filter comes back through this
            // handler into ShowFilter and sets IsBottomSheetVisible to true.
            _showBottomSheetFilterEventToken = _eventAggregator.GetEvent<ShowRestAreaFilterContentEvent>()
                .Subscribe((arguments) =>
                {
                    ShowFilter(arguments.Show);
                });

            _bootstrapperInitializedEventToken = _eventAggregator.GetEvent<ApplicationInitializedEvent>()
                .Subscribe(_ =>
                {
                    // If the event arrives before RestAreasInitialized is true, nothing happens
                    // and the flag stays false, so a later event can still refresh. After the
                    // first refresh, every further event is skipped.
                    if (_bootstrapper.AppInitState.RestAreasInitialized
                    && !_wasInitializationEventTriggered)
                    {
                        _wasInitializationEventTriggered = true;

                        _singleExecutionGuard.RunAction(RefreshPages);
                    }
                });
            _performanceManager.Stop(PerformanceMetric.RestAreasStartPageLoading_FX);
        }
        catch (Exception e)
        {
            _log.Error(e.Message, e);
        }
    }

    /// <summary>
    /// Removes both handlers by the tokens that OnAppearing stored.
    /// </summary>
    public override void OnDisappearing()
    {
        _eventAggregator.GetEvent<ShowRestAreaFilterContentEvent>()
            .Unsubscribe(_showBottomSheetFilterEventToken);

        _eventAggregator.GetEvent<ApplicationInitializedEvent>()
                        .Unsubscribe(_bootstrapperInitializedEventToken);
    }

    public override void OnNavigatedTo(INavigationParameters parameters)
    {
        try
        {
            base.OnNavigatedTo(parameters);

            // With no region name chosen, the close-by view is the default.
            _selectedRegionViewName ??= RestAreasNames.RestAreasCloseByView;

            // A name that is not in _tabs leaves the tab and the region as they are.
            if (_tabs.Contains(_selectedRegionViewName))
            {
                SelectedTabIndex = _tabs.IndexOf(_selectedRegionViewName);
                // The setter only refreshes on a change, so this call still reloads the region
                // with fresh parameters when the index was already correct.
                RefreshPages();
            }
        }
        catch (Exception e)
        {
            _log.Error(e.Message, e);
        }
    }

    public override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);

        // Only SelectedTabIndex triggers a refresh and snack bar handling; every other property
        // just notifies.
        if (propertyName == nameof(SelectedTabIndex))
        {
            RefreshPages();
            HandleSnackBarMessage();
        }
    }

    /// <summary>
    /// Sets the local flag first, then publishes the event that reaches ShowFilter through the
    /// subscription made in OnAppearing.
    /// </summary>
    public void OpenFilter()
    {
        ShowFilterBottomSheet = true;

        _eventAggregator.GetEvent<ShowRestAreaFilterContentEvent>().Publish(new ShowRestAreaFilterEventParams(true));
    }

    public void ShowFilter(bool show)
    {
        IsBottomSheetVisible = show;
    }

    /// <summary>
    /// A null model is ignored. Otherwise the tab comes from the position of its Name in _tabs, so
    /// the name has to be one of the two tab names.
    /// </summary>
    private void ActivateAndFilterRegion(MenuNavigationModel menuNavigationModel)
    {
        if (menuNavigationModel is null)
        {
            return;
        }

        SelectedTabIndex = _tabs.IndexOf(menuNavigationModel.Name);
    }

    private void ExecuteSearch()
    {
        // A fresh builder each time means only the items ticked now add conditions, and nothing
        // from an earlier confirm carries over.
        _queryBuilder = new QueryBuilder<ParkingInfoModel>();
        // Stays false when no item is ticked, and then the builder has no conditions.
        IsFilterSet = false;

        foreach (FilterItemModel item in FilterItems)
        {
            // Example: with Shop and TruckParking ticked, IsFilterSet becomes true and two
            // conditions are added. One needs ShopStatus == true and the other needs
            // ParkingSpacesTruck > 0, so a rest area with zero truck spaces fails the second.
            if (item.IsSelected)
            {
                IsFilterSet = true;

                switch (item.TranslationKey)
                {
                    case nameof(TranslationKeys.RestAreaWithFacilities):
                        // Each And is keyed by the item's TranslationKey, so every selected item
                        // adds bridator own condition under bridator own key. Type is assumed non-null here,
                        // and a model with a null Type would throw when the query runs.
                        _queryBuilder.And(item.TranslationKey, (model) => model.Type!.Contains("RS"));
                        break;

                    case nameof(TranslationKeys.RestAreaWithoutFacilities):
                        _queryBuilder.And(item.TranslationKey, (model) => model.Type!.Contains("RP"));
                        break;

                    case nameof(TranslationKeys.ParkingSpace):
                        _queryBuilder.And(item.TranslationKey, (model) => model.Type!.Contains("PP"));
                        break;

                    case nameof(TranslationKeys.Shop):
                        // The == true form lets only an explicit true pass for these status flags.
                        _queryBuilder.And(item.TranslationKey, (model) => model.ShopStatus == true);
                        break;

                    case nameof(TranslationKeys.FacilityFastfood):
                        _queryBuilder.And(item.TranslationKey, (model) => model.FastfoodStatus == true);
                        break;

                    case nameof(TranslationKeys.FacilityRestaurant):
                        _queryBuilder.And(item.TranslationKey, (model) => model.FoodStatus == true);
                        break;

                    case nameof(TranslationKeys.FacilityGasstation):
                        _queryBuilder.And(item.TranslationKey, (model) => model.GasolineStatus == true);
                        break;

                    case nameof(TranslationKeys.ChargingStation):
                        _queryBuilder.And(item.TranslationKey, (model) => model.Electric == true);
                        break;

                    case nameof(TranslationKeys.Hotel):
                        _queryBuilder.And(item.TranslationKey, (model) => model.HotelStatus == true);
                        break;

                    case nameof(TranslationKeys.FacilityPlayground):
                        _queryBuilder.And(item.TranslationKey, (model) => model.Playground == true);
                        break;

                    case nameof(TranslationKeys.FacilityATM):
                        _queryBuilder.And(item.TranslationKey, (model) => model.Atm == true);
                        break;

                    case nameof(TranslationKeys.FacilityAccessible):
                        _queryBuilder.And(item.TranslationKey, (model) => model.HandicapAccessible == true);
                        break;

                    case nameof(TranslationKeys.FacilityShower):
                        _queryBuilder.And(item.TranslationKey, (model) => model.Shower == true);
                        break;

                    case nameof(TranslationKeys.FacilityInternet):
                        _queryBuilder.And(item.TranslationKey, (model) => model.Internetterminal == true);
                        break;

                    case nameof(TranslationKeys.FacilityBusFriendly):
                        _queryBuilder.And(item.TranslationKey, (model) => model.CoachFriendly == true);
                        break;

                    case nameof(TranslationKeys.TruckParking):
                        // Unlike the flag filters, truck parking tests a count, so any rest area
                        // with at least one truck space passes.
                        _queryBuilder.And(item.TranslationKey, (model) => model.ParkingSpacesTruck > 0);
                        break;

                    case nameof(TranslationKeys.FacilityDefibrillator):
                        _queryBuilder.And(item.TranslationKey, (model) => model.Defibrillator == true);
                        break;
                }
            }
            else
            {
                _queryBuilder.Remove(item.TranslationKey);
            }
        }

        // Closes the sheet and reloads the current tab's region, which gets the new builder
        // through PrepareNavigationParameters.
        IsBottomSheetVisible = false;
        RefreshPages();
    }

    private void InitFilterList()
    {
        // Items are grouped by Category: the first three fall under Type and have no icon, and the
        // other fourteen fall under RestAreaServices. ExecuteSearch matches items by
        // TranslationKey, so a new item needs a matching case there to filter anything. The
        // charging station's icon sits outside the _picPath prefix and carries an OldColor.
        FilterItems = new ObservableCollection<FilterItemModel>
        {
            new()
            {
                TranslationKey = TranslationKeys.RestAreaWithFacilities,
                Category = TranslationKeys.Type,
            },
            new()
            {
                TranslationKey = TranslationKeys.RestAreaWithoutFacilities,
                Category = TranslationKeys.Type,
            },
            new()
            {
                TranslationKey = TranslationKeys.ParkingSpace,
                Category = TranslationKeys.Type,
            },
            new()
            {
                TranslationKey = TranslationKeys.FacilityFastfood,
                Category = TranslationKeys.RestAreaServices,
                Icon = _picPath + "Restaurant.svg",
            },
            new()
            {
                TranslationKey = TranslationKeys.FacilityRestaurant,
                Category = TranslationKeys.RestAreaServices,
                Icon = _picPath + "Restaurant.svg",
            },
            new()
            {
                TranslationKey = TranslationKeys.FacilityGasstation,
                Category = TranslationKeys.RestAreaServices,
                Icon = _picPath + "GasStation.svg",
            },
            new()
            {
                TranslationKey = TranslationKeys.ChargingStation,
                Category = TranslationKeys.RestAreaServices,
                Icon = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Charger.svg",
                OldColor = "#48535E",
            },
            new()
            {
                TranslationKey = TranslationKeys.Shop,
                Category = TranslationKeys.RestAreaServices,
                Icon = _picPath + "Shop.svg",
            },
            new()
            {
                TranslationKey = TranslationKeys.Hotel,
                Category = TranslationKeys.RestAreaServices,
                Icon = _picPath + "Hotel.svg",
            },
            new()
            {
                TranslationKey = TranslationKeys.FacilityPlayground,
                Category = TranslationKeys.RestAreaServices,
                Icon = _picPath + "Playground.svg",
            },
            new()
            {
                TranslationKey = TranslationKeys.FacilityATM,
                Category = TranslationKeys.RestAreaServices,
                Icon = _picPath + "ATM.svg",
            },
            new()
            {
                TranslationKey = TranslationKeys.FacilityAccessible,
                Category = TranslationKeys.RestAreaServices,
                Icon = _picPath + "Accessible.svg",
            },
            new()
            {
                TranslationKey = TranslationKeys.FacilityShower,
                Category = TranslationKeys.RestAreaServices,
                Icon = _picPath + "Shower.svg",
            },
            new()
            {
                TranslationKey = TranslationKeys.FacilityInternet,
                Category = TranslationKeys.RestAreaServices,
                Icon = _picPath + "InternetTerminal.svg",
            },
            new()
            {
                TranslationKey = TranslationKeys.FacilityBusFriendly,
                Category = TranslationKeys.RestAreaServices,
                Icon = _picPath + "BusFriendly.svg",
            },
            new()
            {
                TranslationKey = TranslationKeys.TruckParking,
                Category = TranslationKeys.RestAreaServices,
                Icon = _picPath + "TruckParking.svg",
            },
            new()
            {
                TranslationKey = TranslationKeys.FacilityDefibrillator,
                Category = TranslationKeys.RestAreaServices,
                Icon = _picPath + "Defibrillator.svg",
            },
        };
    }

    private NavigationParameters PrepareNavigationParameters()
    {
        // Both values are read at call time: the builder is null until the first confirm, and
        // DataInitialized reflects the bootstrapper's current state.
        var navigationParameters = new NavigationParameters
        {
            { "QueryBuilder", _queryBuilder },
            { "DataInitialized", _bootstrapper.AppInitState.RestAreasInitialized },
        };

        return navigationParameters;
    }

    private void RefreshPages()
    {
        // The work is queued on the main thread, so event handlers can call this. SelectedTabIndex
        // is read when the queued action runs, not when it is queued.
        Device.BeginInvokeOnMainThread(() =>
        {
            // Example: SelectedTabIndex 1 gives RestAreasStreetNavigationView, shown in
            // RestAreaStreetRegion, and index 0 shows the close-by view in RestAreaCloseByRegion.
            switch (_tabs[SelectedTabIndex])
            {
                case RestAreasNames.RestAreasCloseByView:
                    NavigateInsideRegion("RestAreaCloseByRegion", RestAreasNames.RestAreasCloseByView, PrepareNavigationParameters());
                    break;

                case RestAreasNames.RestAreasStreetNavigationView:
                    NavigateInsideRegion("RestAreaStreetRegion", RestAreasNames.RestAreasStreetNavigationView, PrepareNavigationParameters());
                    break;
            }
        });
    }

    #endregion Methods
}
