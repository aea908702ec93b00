/*
 * Shows the items of one road, of the kind given by the type parameter, as bindable lists,
 * optionally mixed with the road's junctions. OnNavigatedTo reads the road and its items from the
 * navigation parameters, keeps them in fields, and calls UpdateItemsAsync. That method chooses
 * which of the two collections is visible, filters and sorts direction-aware items by kilometre,
 * and builds the extended list framed by junctions. The direction command flips the shared current
 * direction and rebuilds both collections from the stored unfiltered items. The tap command opens
 * a detail page chosen by the item type, so both commands need OnNavigatedTo to have stored the
 * items first.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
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
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;

namespace BRIDATOR.FENREVO.Unterwegs.Common.ViewModels
{
    /// <summary>
    /// View model which is displaying the streets and it's construction sites, traffics, parkandride or rest areas
    /// </summary>
    [Description("Streets page")]
    public class StreetItemsPageViewModel<T> : ViewModelBase where T : class
    {
        /// <summary>
        /// Shared by every run of the direction command, so each toggle is routed through this one
        /// guard instance.
        /// </summary>
        private readonly SingleExecutionGuard _singleExecutionGuard;
        private readonly IJunctionsManager _junctionsManager;
        private readonly IPerformanceManager _performanceManager;

        /// <summary>
        /// Gets a value indicating whether the direction buttons should be visible for this item type
        /// </summary>
        public bool AreDirectionButtonsVisible => IsDirectionHolder;

        /// <summary>
        /// Shared by both commands and the build methods; UpdateItemsAsync resets it to Main on
        /// each load before any fallback.
        /// </summary>
        private RoadDirection _currentDirection = RoadDirection.Main;
        /// <summary>
        /// The unfiltered items from navigation, kept so each direction toggle and each tap can
        /// filter them again.
        /// </summary>
        private IEnumerable<T> _allItems;
        /// <summary>
        /// Used for the direction text and to select this road's junctions from the cache by
        /// Equals.
        /// </summary>
        private RoadModel _road;

        private string directionText;

        /// <summary>
        /// Gets or sets the text of the current direction
        /// </summary>
        public string DirectionText
        {
            get => directionText;
            set
            {
                if (string.Equals(directionText, value, StringComparison.Ordinal)) return;
                directionText = value;
                OnPropertyChanged(nameof(DirectionText));
            }
        }

        private DelegateCommand directionSwitchCommand;

        /// <summary>
        /// Gets or sets the command to switch the direction
        /// </summary>
        public DelegateCommand DirectionSwitchCommand
        {
            get => directionSwitchCommand;
            set
            {
                if (Equals(directionSwitchCommand, value)) return;
                directionSwitchCommand = value;
                OnPropertyChanged(nameof(DirectionSwitchCommand));
            }
        }

        private ObservableCollection<object> extendedRoadItems;

        /// <summary>
        /// Gets or sets the extended road items
        /// </summary>
        public ObservableCollection<object> ExtendedRoadItems
        {
            get => extendedRoadItems;
            set
            {
                if (Equals(ExtendedRoadItems, value)) return;
                extendedRoadItems = value;
                OnPropertyChanged(nameof(ExtendedRoadItems));
            }
        }

        private bool hasNoResults;

        /// <summary>
        /// Gets or sets a value indicating whether the current page does not have any results
        /// </summary>
        public bool HasNoResults
        {
            get => hasNoResults;
            set
            {
                if (hasNoResults == value) return;
                hasNoResults = value;
                OnPropertyChanged(nameof(HasNoResults));
            }
        }

        private string informationText;

        /// <summary>
        /// Gets or sets the information text for the data when there are not results
        /// </summary>
        public string InformationText
        {
            get => informationText;
            set
            {
                if (string.Equals(informationText, value, StringComparison.Ordinal)) return;
                informationText = value;
                OnPropertyChanged(nameof(InformationText));
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether the current item is implementing the IDirectionHolder interface
        /// </summary>
        public bool IsDirectionHolder => typeof(IDirectionHolder).IsAssignableFrom(typeof(T));

        private bool isItemsCollectionVisible;

        /// <summary>
        /// Gets or sets a value indicating whether the RoadItems collection view should be visible
        /// </summary>
        public bool IsItemsCollectionVisible
        {
            get => isItemsCollectionVisible;
            set
            {
                if (isItemsCollectionVisible == value) return;
                isItemsCollectionVisible = value;
                OnPropertyChanged(nameof(IsItemsCollectionVisible));
            }
        }

        private bool isStreetInformationItemsCollectionVisible;

        /// <summary>
        /// Gets or sets a value indicating whether the ExtendedRoadItems collection view should be visible
        /// </summary>
        public bool IsStreetInformationItemsCollectionVisible
        {
            get => isStreetInformationItemsCollectionVisible;
            set
            {
                if (isStreetInformationItemsCollectionVisible == value) return;
                isStreetInformationItemsCollectionVisible = value;
                OnPropertyChanged(nameof(IsStreetInformationItemsCollectionVisible));
            }
        }

        private ICommand itemTappedCommand;

        /// <summary>
        /// Gets or sets the ItemTapped command
        /// </summary>
        public ICommand ItemTappedCommand
        {
            get => itemTappedCommand;
            set
            {
                if (Equals(itemTappedCommand, value)) return;
                itemTappedCommand = value;
                OnPropertyChanged(nameof(ItemTappedCommand));
            }
        }
        
        private ObservableCollection<T> roadItems;

        /// <summary>
        /// Gets or sets the road items
        /// </summary>
        public ObservableCollection<T> RoadItems
        {
            get => roadItems;
            set
            {
                if (Equals(RoadItems, value)) return;
                roadItems = value;
                OnPropertyChanged(nameof(RoadItems));
            }
        }

        /// <summary>
        /// Initializes a new instance of the view model
        /// </summary>
        public StreetItemsPageViewModel(ILoggerProxy log, 
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            IThemeService themeService,
            IAccessibilityService accessibilityService,
            ISettings settings,
            IBrowserProxy browserProxy,
            IPageDialogService pageDialogService,
            IJunctionsManager junctionsManager,
            IPerformanceManager performanceManager)
            : base(
                log, 
                navigationService,
                matomoAnalytics, 
                eventAggregator, 
                themeService, 
                accessibilityService, 
                settings, 
                browserProxy, 
                pageDialogService)
        {
            _singleExecutionGuard = new SingleExecutionGuard();
            _junctionsManager = junctionsManager;
            _performanceManager = performanceManager;

            // Toggles Main and Counter, then rebuilds RoadItems and the extended list from the
            // stored items in the new direction; exceptions are logged rather than rethrown
            // because the command body is an async lambda.
            DirectionSwitchCommand = new DelegateCommand(async () =>
            {
                try
                {
                    await _singleExecutionGuard.RunActionAsync(async () =>
                    {
                        _currentDirection = _currentDirection == RoadDirection.Main ? RoadDirection.Counter : RoadDirection.Main;

                        // The filtered result is used for both collections, so the plain list and
                        // the extended list always show the same direction.
                        var directionItems = GetOrderedByDirection(_allItems, _currentDirection);
                        RoadItems = new ObservableCollection<T>(directionItems);
                        await SetExtendedRoadItemsAsync(directionItems);

                        DirectionText = GetDirectionText();
                    });
                }
                catch (Exception e)
                {
                    _log.Error(e.Message, e);
                }
            });

            // The navigation runs only when a model was tapped and the item type maps to a known
            // detail page.
            ItemTappedCommand = new DelegateCommand<T>(async (T model) =>
            {
                try
                {
                    var pageName = GetPageName();

                    if (model != null && !string.IsNullOrWhiteSpace(pageName))
                    {
                        // The detail page receives the items of the current direction as its
                        // navigator list; for types without a direction, GetOrderedByDirection
                        // logs a warning and passes the items through unfiltered.
                        var roadItems = GetOrderedByDirection(_allItems, _currentDirection);

                        var navigationParameters = new NavigationParameters
                        {
                            { "PointOfInterest", model },
                            { "PointOfInterestNavigatorList", roadItems},
                            { "OriginPageType", GetType() }
                        };

                        await navigationService.NavigateAsync(pageName, navigationParameters);
                    }
                }
                catch (Exception e)
                {
                    _log.Error(e.Message, e);
                }
            });
        }
        
        /// <inheritdoc cref="ViewModelBase"/>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                // The indicator is started before any work, and the finally block below stops it
                // even on early return or exception.
                await StartLoadingActivityIndicator();
                base.OnNavigatedTo(parameters);
            
                // Both parameters are required. If either is missing, the page keeps bridator earlier
                // state and the indicator is still stopped in finally.
                var road = parameters?.GetValue<RoadModel>("StreetListItemsRoad");
                var roadItems = parameters?.GetValue<IEnumerable<T>>("StreetListItems");

                // Shared state is replaced only once both values are present.
                if (road == null || roadItems == null) return;
                _road = road;
                _allItems = roadItems;
                //populate all items for the initial screen
                RoadItems = new ObservableCollection<T>(_allItems);
                TitleViewStreetShortname = _road.RoadShortTxt;
                Title = _road.RoadLongTxt;
                await UpdateItemsAsync();
                // Published only after both collections have been rebuilt.
                _eventAggregator.GetEvent<CustomImageReloadEvent>().Publish();
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
            finally
            {
                StopLoadingActivityIndicator();
            }
        }

        /// <summary>
        /// Runs inside a performance metric that is started and stopped with the same metric key,
        /// measuring the work between the two calls.
        /// </summary>
        private async Task UpdateItemsAsync()
        {
            _performanceManager?.StartMetricWithTimePerObjectsResultHandler(PerformanceMetric.StreetSelectionSelectingRoad_OD);
            SetItemsCollectionVisibility();
            // Each load starts from Main, whatever direction the previous visit ended on.
            _currentDirection = RoadDirection.Main;

            IEnumerable<T> orderedItems;

            // Only direction-aware types are filtered; all other types are shown in the order they
            // were received.
            if (IsDirectionHolder)
            {
                orderedItems = GetOrderedByDirection(_allItems, _currentDirection);
                // Example: if every item is Counter, the Main filter is empty, so the Counter list
                // is shown and the current direction becomes Counter; if both directions are
                // empty, the empty Main result is kept.
                if (!orderedItems.Any())
                {
                    //if the default direction has no results, fall back to the other direction
                    IEnumerable<T> switchedItems = null;
                    RoadDirection switchedDirection = RoadDirection.Both;
                    
                    if (_currentDirection == RoadDirection.Main)
                    {
                        switchedItems = GetOrderedByDirection(_allItems, RoadDirection.Counter);
                        switchedDirection = RoadDirection.Counter;
                    }
                    if (_currentDirection == RoadDirection.Counter)
                    {
                        switchedItems = GetOrderedByDirection(_allItems, RoadDirection.Main);
                        switchedDirection = RoadDirection.Main;
                    }

                    if (switchedItems != null && switchedItems.Any())
                    {
                        orderedItems = switchedItems;
                        _currentDirection = switchedDirection;
                    }
                }
                DirectionText = GetDirectionText();
            }
            else
            {
                orderedItems = _allItems;
            }

            // Both collections are replaced with new instances instead of being changed in place,
            // so the bindings get a property change.
            RoadItems = new ObservableCollection<T>(orderedItems);
            await SetExtendedRoadItemsAsync(orderedItems);
            // SetExtendedRoadItemsAsync adds a tile whenever it would otherwise be empty, so
            // ExtendedRoadItems holds at least one entry here.
            HasNoResults = !RoadItems.Any() && (IsItemsCollectionVisible || !ExtendedRoadItems.Any());

            // Must run after HasNoResults is set, because it reads that flag to choose between the
            // message and null.
            SetItemsNotFoundText(nameof(TranslationKeys.StreetDataLoadingFailed));
            // The metric counts the plain items, or the extended entries (junctions and tile
            // included) when the plain list is empty.
            int itemsCount = RoadItems.Count > 0 ? RoadItems.Count : ExtendedRoadItems.Count;
            _performanceManager?.StopMetricWithTimePerObjectsResultHandler(PerformanceMetric.StreetSelectionSelectingRoad_OD, itemsCount, false, GetType().Name.Replace("ViewModel", ""));
        }

        /// <summary>
        /// A direction of Both falls through to the empty string.
        /// </summary>
        private string GetDirectionText()
        {
            // Without a road the enum name is shown. Main shows the road's "from" text and Counter
            // shows bridator "to" text.
            if (_road == null) return _currentDirection.ToString();
            if (_currentDirection == RoadDirection.Main) return _road.DirectionFromTxt;
            if (_currentDirection == RoadDirection.Counter) return _road.DirectionToTxt;
            return string.Empty;
        }

        /// <summary>
        /// Keeps items whose direction matches or is Both, then sorts them by kilometre for that
        /// direction.
        /// </summary>
        private IEnumerable<T> GetOrderedByDirection(IEnumerable<T> items, RoadDirection direction)
        {
            var roadItems = items;
            // Checks the runtime collection, not T; with reference-type items, covariance makes
            // this true when the collection's element type implements the interface.
            if (items is IEnumerable<IDirectionHolder>)
            {
                roadItems = items.Where(x => ((IDirectionHolder) x).Direction == direction || ((IDirectionHolder) x).Direction == RoadDirection.Both);
                return OrderItems(roadItems, direction);
            }

            // For types without a direction this path logs a warning on every call and returns the
            // input unchanged.
            _log.Warn("GetOrderedByDirection was called, although the items do not have directions. Type: " + items.GetType());
            return roadItems;
        }

        /// <summary>
        /// Maps the item type to its detail page name; an unmapped type gives null, which makes the
        /// tap command do nothing.
        /// </summary>
        private string GetPageName()
        {
            if (typeof(T) == typeof(TrafficModel)) return "TrafficDetailsPage";
            if (typeof(T) == typeof(ConstructionSiteModel)) return "ConstructionSiteDetailsPage";
            if (typeof(T) == typeof(ParkAndDriveModel)) return "ParkAndDriveDetailsPage";
            if (typeof(T) == typeof(ParkingInfoModel)) return "RestAreaDetailsPage";
            if (typeof(T) == typeof(WebCamModel)) return "WebCamDetailsPage";

            return null;
        }

        /// <summary>
        /// Returns a new list, which callers may modify (SetExtendedRoadItemsAsync removes its
        /// first and last elements).
        /// </summary>
        private List<TInput> OrderItems<TInput>(IEnumerable<TInput> items, RoadDirection direction)
        {
            Func<TInput, double> orderByParameter = item =>
            {
                if (item is TrafficModel trafficItem) return trafficItem.KmFrom;
                if (item is ConstructionSiteModel constructionSite) return constructionSite.KmFrom;
                if (item is JunctionModel junction) return junction.Km;

                // Items without a kilometre sort last in ascending order and first in descending
                // order.
                return double.MaxValue;
            };

            // Main sorts ascending by kilometre, and every other direction sorts descending; the
            // sort is stable, so equal kilometres keep their input order.
            return direction == RoadDirection.Main ? items.OrderBy(orderByParameter).ToList() : items.OrderByDescending(orderByParameter).ToList();
        }

        /// <summary>
        /// Traffic and construction sites use the extended collection, and every other type uses
        /// the plain list, so exactly one of the two flags is true.
        /// </summary>
        private void SetItemsCollectionVisibility()
        {
            IsStreetInformationItemsCollectionVisible = typeof(T) == typeof(ConstructionSiteModel) || typeof(T) == typeof(TrafficModel);
            IsItemsCollectionVisible = !IsStreetInformationItemsCollectionVisible;
        }

        /// <summary>
        /// Builds the mixed list: first junction, items (with junctions in between for traffic), an
        /// optional no-results tile, then the last junction.
        /// </summary>
        private async Task SetExtendedRoadItemsAsync(IEnumerable<T> items)
        {
            // The junctions come from the junctions manager's cache and are ordered with the same
            // direction rule as the items, so start and end follow the current direction.
            IEnumerable<JunctionModel> junctionsOnCurrentRoad = (await _junctionsManager.GetJunctionsFromCacheAsync()).Where(j => j.Road.Equals(_road));
            var junctionsOnRoad = OrderItems(junctionsOnCurrentRoad, _currentDirection);

            var roadItems = new List<object>();
            bool hasJunctions = junctionsOnRoad.Count > 0;

            object junctionStart = null;
            object junctionEnd = null;

            // Example: junctions at km 10, 20 and 30 on Main give start 10, end 30, and only 20
            // left for interleaving; with a single junction there is a start but no end.
            if (hasJunctions)
            {
                junctionStart = junctionsOnRoad[0];
                junctionsOnRoad.RemoveAt(0);
                roadItems.Add(junctionStart);

                // The start is added right away, but the end is held back so it comes after any
                // tile.
                if (junctionsOnRoad.Count > 0)
                {
                    junctionEnd = junctionsOnRoad[junctionsOnRoad.Count - 1];
                    junctionsOnRoad.RemoveAt(junctionsOnRoad.Count - 1);
                }
            }

            string noResultsMessageResource = string.Empty;

            // For traffic, the remaining junctions and the traffic items are merged and sorted
            // together by kilometre.
            if (typeof(T) == typeof(TrafficModel))
            {
                var orderedItems = new List<object>();
                orderedItems.AddRange(junctionsOnRoad);
                orderedItems.AddRange(items.Cast<object>());
                var orderedRoadItems = OrderItems(orderedItems, _currentDirection);

                for (int i = 0; i < orderedRoadItems.Count; i++)
                {
                    if (orderedRoadItems[i] is TrafficModel)
                    {
                        roadItems.Add(orderedRoadItems[i]);
                    }

                    //in case of traffic item list we add junction start & end points only if adjacent items are traffic type
                    if (orderedRoadItems[i] is JunctionModel)
                    {
                        // Keeps a junction only when a neighbour is a traffic item. Example: J1,
                        // J2, T1, J3, J4 yields J2, T1, J3, because J1 and J4 have only junctions
                        // beside them.
                        if (((i - 1) >= 0 && orderedRoadItems[i - 1] is TrafficModel) || ((i + 1) < orderedRoadItems.Count && orderedRoadItems[i + 1] is TrafficModel))
                        {
                            roadItems.Add(orderedRoadItems[i]);
                        }
                    }
                }
                noResultsMessageResource = TranslationHelper.GetResource(TranslationKeys.StreetEventNoTrafficMessage);
            }
            else if (typeof(T) == typeof(ConstructionSiteModel))
            {
                // Construction sites are ordered but not interleaved with the inner junctions,
                // which are dropped for this type.
                roadItems.AddRange(OrderItems(items.Cast<object>(), _currentDirection));

                noResultsMessageResource = TranslationHelper.GetResource(TranslationKeys.StreetEventNoConstructionSites);
            }

            // The tile is added when nothing was collected, or when only the start junction is
            // present; for other types its text stays the empty string.
            if (roadItems.Count == 0 || (roadItems.Count == 1 && hasJunctions))
            {
                roadItems.Add(new TileModel { Text = noResultsMessageResource });
            }

            // Added last so the list ends with the final junction, after the tile if one was
            // added.
            if (junctionEnd != null)
            {
                roadItems.Add(junctionEnd);
            }

            // A new collection instance is assigned on every rebuild.
            ExtendedRoadItems = new ObservableCollection<object>(roadItems);
        }

        /// <summary>
        /// Shows the translated message only while HasNoResults is true; otherwise the text is
        /// cleared to null.
        /// </summary>
        private void SetItemsNotFoundText(string translationKey)
        {
            if (HasNoResults)
            {
                InformationText = TranslationHelper.GetResource(translationKey);
            }
            else
            {
                InformationText = null;
            }
        }
    }
}
