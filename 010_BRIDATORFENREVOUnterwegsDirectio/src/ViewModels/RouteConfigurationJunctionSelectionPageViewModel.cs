/*
 * Presents cached junctions as a three-level drill-down, from road type to road to junction, and
 * sends the chosen junction back to an earlier page as a destination. On navigation the view model
 * reads the route point, an optional current destination and the origin page type. Once the
 * bootstrapper reports junctions initialized, it loads them and builds the nested `_items`
 * dictionary. If junctions are not ready yet, it waits for `ApplicationInitializedEvent`, which it
 * subscribes to while the page is visible. Each tap handler then rebuilds one bound collection
 * from `_items` and toggles the visibility flags so that only one level's list is shown. A
 * junction tap navigates back with a new junction `DestinationModel`.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.Models;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.ViewModels
{
    /// <summary>
    /// The page state lives in `_items` plus the `Selected*` properties, and the handlers below
    /// assume `SelectedRoadType` is set before roads or junctions are looked up.
    /// </summary>
    [Description("Route configuraiton: junction selection")]
    public class RouteConfigurationJunctionSelectionPageViewModel : Common.Implementations.ViewModelBase
    {
        #region Private Fields

        private readonly IBootstrapper                 _bootstrapper;
        private readonly IJunctionsManager             _junctionsManager;
        private readonly LocalizationResourceManager   _localizationResourceManager;
        private readonly IPerformanceManager           _performanceManager;
        /// <summary>
        /// Holds the token from `OnAppearing` so that `OnDisappearing` removes exactly that
        /// subscription; each appear and disappear pair must stay balanced.
        /// </summary>
        private          SubscriptionToken             _bootstrapperInitializedEventToken;
        private          DestinationModel              _destination;
        /// <summary>
        /// Road type, then road, then that road's junctions sorted by `Km`. It is null when no
        /// junctions were loaded, which every handler checks before lookups.
        /// </summary>
        private          Dictionary<RoadTypeModel, Dictionary<RoadModel, IOrderedEnumerable<JunctionModel>>> _items;
        /// <summary>
        /// Cached, filtered junction query from `LoadJunctionsAsync`. It stays null until the first
        /// load, which `OnInitializedEvent` uses to skip a second initialization.
        /// </summary>
        private          IEnumerable<JunctionModel>    _junctions;
        /// <summary>
        /// Maps a road's letter code to one shared `RoadTypeModel`, so grouping and later `_items`
        /// lookups by `SelectedRoadType` use the same instance for the same code.
        /// </summary>
        private readonly Dictionary<string, RoadTypeModel> _roadTypeModelsLookup = new Dictionary<string, RoadTypeModel>();
        /// <summary>
        /// Type of the page that opened this one; `OnJuctionSelected` uses it to decide how many
        /// pages to go back.
        /// </summary>
        private          Type                          _originPageType;
        /// <summary>
        /// Passed through unchanged to the page navigated back to when a junction is chosen.
        /// </summary>
        private          RoutePoint                    _routePoint;
        private          DelegateCommand               _firstLevelIconTappedCommand;
        private          bool                          _hasNoResults;
        private          string                        _informationText;
        private          bool                          _isJunctionsCollectionVisible;
        private          bool                          _isJunctionsLevelVisible;
        private          bool                          _isRoadsCollectionVisible;
        private          bool                          _isRoadsLevelDescriptionVisible;
        private          bool                          _isRoadsLevelVisible;
        private          bool                          _isRoadTypesCollectionVisible;
        private          bool                          _isRoadTypesLevelDescriptionVisible;
        private          string                        _itemsDescription;
        /// <summary>
        /// Bound junction list for the selected road, distinct from `_junctions`, which holds every
        /// filtered junction.
        /// </summary>
        private          ObservableCollection<JunctionModel> _junctionsCollection;
        private          DelegateCommand<JunctionModel> _junctionSelected;
        private          ObservableCollection<RoadModel> _roads;
        private          DelegateCommand<RoadModel>    _roadSelected;
        private          DelegateCommand               _roadTypeIconTappedCommand;
        private          ObservableCollection<RoadTypeModel> _roadTypes;
        private          string                        _roadTypesDescription;
        private          DelegateCommand<RoadTypeModel> _roadTypeSelected;
        private          RoadModel                     _selectedRoad;
        private          RoadTypeModel                 _selectedRoadType;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Only wires the commands to their handlers; data loading waits for `OnNavigatedTo` or the
        /// initialization event.
        /// </summary>
        public RouteConfigurationJunctionSelectionPageViewModel(
            ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            IThemeService themeService,
            IAccessibilityService accessibilityService,
            ISettings settings,
            IBrowserProxy browserProxy,
            IBootstrapper bootstrapper,
            IJunctionsManager junctionsManager,
            LocalizationResourceManager localizationResourceManager,
            IPerformanceManager performanceManager ) : base( log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService, settings, browserProxy )
        {
            _bootstrapper                      = bootstrapper;
            _junctionsManager                  = junctionsManager;
            _localizationResourceManager       = localizationResourceManager;
            _performanceManager                = performanceManager;
            IsRoadTypesLevelDescriptionVisible = false;
            FirstLevelIconTappedCommand        = new DelegateCommand( OnFirstLevelIconTapped );
            RoadTypeIconTappedCommand          = new DelegateCommand( OnRoadTypeIconTapped );
            RoadTypeSelected                   = new DelegateCommand<RoadTypeModel>( OnRoadTypeSelected );
            RoadSelected                       = new DelegateCommand<RoadModel>( OnRoadSelected );
            JunctionSelected                   = new DelegateCommand<JunctionModel>( OnJuctionSelected );
        }

        #endregion Public Constructors

        #region Public Properties

        public DelegateCommand FirstLevelIconTappedCommand
        {
            get => _firstLevelIconTappedCommand;
            set
            {
                if (object.Equals( _firstLevelIconTappedCommand, value ))
                    return;

                _firstLevelIconTappedCommand = value;
                OnPropertyChanged( nameof( FirstLevelIconTappedCommand ) );
            }
        }

        public bool HasNoResults
        {
            get => _hasNoResults;
            set
            {
                if (_hasNoResults == value)
                    return;
                
                _hasNoResults = value;
                OnPropertyChanged( nameof( HasNoResults ) );
            }
        }

        public string InformationText
        {
            get => _informationText;
            set
            {
                if (_informationText == value)
                    return;
                
                _informationText = value;
                OnPropertyChanged( nameof( InformationText ) );
            }
        }

        public bool IsJunctionsCollectionVisible
        {
            get => _isJunctionsCollectionVisible;
            set
            {
                if (_isJunctionsCollectionVisible == value)
                    return;
                
                _isJunctionsCollectionVisible = value;
                OnPropertyChanged( nameof( IsJunctionsCollectionVisible ) );
            }
        }

        public bool IsJunctionsLevelVisible
        {
            get => _isJunctionsLevelVisible;
            set
            {
                if (_isJunctionsLevelVisible == value)
                    return;
                
                _isJunctionsLevelVisible = value;
                OnPropertyChanged( nameof( IsJunctionsLevelVisible ) );
            }
        }

        public bool IsRoadsCollectionVisible
        {
            get => _isRoadsCollectionVisible;
            set
            {
                if (_isRoadsCollectionVisible == value)
                    return;
                
                _isRoadsCollectionVisible = value;
                OnPropertyChanged( nameof( IsRoadsCollectionVisible ) );
            }
        }

        public bool IsRoadsLevelDescriptionVisible
        {
            get => _isRoadsLevelDescriptionVisible;
            set
            {
                if (_isRoadsLevelDescriptionVisible == value)
                    return;
                
                _isRoadsLevelDescriptionVisible = value;
                OnPropertyChanged( nameof( IsRoadsLevelDescriptionVisible ) );
            }
        }

        public bool IsRoadsLevelVisible
        {
            get => _isRoadsLevelVisible;
            set
            {
                if (_isRoadsLevelVisible == value)
                    return;
                
                _isRoadsLevelVisible = value;
                OnPropertyChanged( nameof( IsRoadsLevelVisible ) );
            }
        }

        public bool IsRoadTypesCollectionVisible
        {
            get => _isRoadTypesCollectionVisible;
            set
            {
                if (_isRoadTypesCollectionVisible == value)
                    return;
                
                _isRoadTypesCollectionVisible = value;
                OnPropertyChanged( nameof( IsRoadTypesCollectionVisible ) );
            }
        }

        public bool IsRoadTypesLevelDescriptionVisible
        {
            get => _isRoadTypesLevelDescriptionVisible;
            set
            {
                if (_isRoadTypesLevelDescriptionVisible == value)
                    return;
                
                _isRoadTypesLevelDescriptionVisible = value;
                OnPropertyChanged( nameof( IsRoadTypesLevelDescriptionVisible ) );
            }
        }

        public string ItemsDescription
        {
            get => _itemsDescription;
            set
            {
                if (_itemsDescription == value)
                    return;
                
                _itemsDescription = value;
                OnPropertyChanged( nameof( ItemsDescription ) );
            }
        }

        /// <summary>
        /// Replaced as a whole by `OnRoadSelected` rather than edited, so the setter's reference
        /// check always raises a change for a new list.
        /// </summary>
        public ObservableCollection<JunctionModel> Junctions
        {
            get => _junctionsCollection;
            set
            {
                if (object.Equals( _junctionsCollection, value ))
                    return;
                
                _junctionsCollection = value;
                OnPropertyChanged( nameof(Junctions) );
            }
        }

        public DelegateCommand<JunctionModel> JunctionSelected
        {
            get => _junctionSelected;
            set
            {
                if (object.Equals( _junctionSelected, value ))
                    return;
                
                _junctionSelected = value;
                OnPropertyChanged( nameof( JunctionSelected ) );
            }
        }

        public ObservableCollection<RoadModel> Roads
        {
            get => _roads;
            set
            {
                if (object.Equals( _roads, value ))
                    return;
                
                _roads = value;
                OnPropertyChanged( nameof(Roads) );
            }
        }

        public DelegateCommand<RoadModel> RoadSelected
        {
            get => _roadSelected;
            set
            {
                if (object.Equals( _roadSelected, value ))
                    return;
                
                _roadSelected = value;
                OnPropertyChanged( nameof( RoadSelected ) );
            }
        }

        public DelegateCommand RoadTypeIconTappedCommand
        {
            get => _roadTypeIconTappedCommand;
            set
            {
                if (object.Equals( _roadTypeIconTappedCommand, value ))
                    return;

                _roadTypeIconTappedCommand = value;
                OnPropertyChanged( nameof( RoadTypeIconTappedCommand ) );
            }
        }

        public ObservableCollection<RoadTypeModel> RoadTypes
        {
            get => _roadTypes;
            set
            {
                if (object.Equals( _roadTypes, value ))
                    return;
                
                _roadTypes = value;
                OnPropertyChanged( nameof( RoadTypes ) );
            }
        }

        public string RoadTypesDescription
        {
            get => _roadTypesDescription;
            set
            {
                if (_roadTypesDescription == value)
                    return;
                
                _roadTypesDescription = value;
                OnPropertyChanged( nameof( RoadTypesDescription ) );
            }
        }

        public DelegateCommand<RoadTypeModel> RoadTypeSelected
        {
            get => _roadTypeSelected;
            set
            {
                if (object.Equals( _roadTypeSelected, value ))
                    return;
                
                _roadTypeSelected = value;
                OnPropertyChanged( nameof( RoadTypeSelected ) );
            }
        }

        /// <summary>
        /// Cleared when moving back to the road-type or road level so the lists show no stale
        /// highlight.
        /// </summary>
        public RoadModel SelectedRoad
        {
            get => _selectedRoad;
            set
            {
                if (object.Equals( _selectedRoad, value ))
                    return;
                
                _selectedRoad = value;
                OnPropertyChanged( nameof(SelectedRoad) );
            }
        }

        /// <summary>
        /// Key into `_items` for the road and junction levels. `OnRoadTypeIconTapped` and
        /// `OnRoadSelected` do nothing while it is null.
        /// </summary>
        public RoadTypeModel SelectedRoadType
        {
            get => _selectedRoadType;
            set
            {
                if (object.Equals( _selectedRoadType, value ))
                    return;
                
                _selectedRoadType = value;
                OnPropertyChanged( nameof(SelectedRoadType) );
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Keeps only the letters of the road's short text, for example "A 7" gives "A". It returns
        /// an empty string when the road or its text is null.
        /// </summary>
        public string GetRoadCodeLetters(RoadModel road)
        {
            if (road?.RoadShortTxt == null)
            {
                return string.Empty;
            }

            return new string( road.RoadShortTxt.Where( char.IsLetter ).ToArray() );
        }

        /// <summary>
        /// Parses only the digits of the short text, for example "A12" gives 12. Text without
        /// digits, a null road, or digits too long for an int give 0, so such roads sort first.
        /// </summary>
        public int GetRoadCodeNumber( RoadModel road )
        {
            if (road?.RoadShortTxt == null)
            {
                return 0;
            }

            // Digits are joined even when separated, so "A1b2" parses as 12.
            return int.TryParse( new string( road.RoadShortTxt.Where( char.IsDigit ).ToArray() ), out var number ) ? number : 0;
        }

        /// <summary>
        /// Listens for app initialization only while the page is shown, so a late initialization
        /// can still fill the view.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();
            
            _bootstrapperInitializedEventToken = _eventAggregator.GetEvent<ApplicationInitializedEvent>()
                                                                 .Subscribe( OnInitializedEvent );
        }

        /// <summary>
        /// Removes the subscription made in `OnAppearing`, using the stored token.
        /// </summary>
        public override void OnDisappearing()
        {
            base.OnDisappearing();
            
            _eventAggregator.GetEvent<ApplicationInitializedEvent>().Unsubscribe( _bootstrapperInitializedEventToken );
        }

        /// <summary>
        /// Runs as async void, so every failure is caught and logged here instead of escaping to
        /// the caller.
        /// </summary>
        public override async void OnNavigatedTo( INavigationParameters parameters )
        {
            try
            {
                // The indicator starts before parameters are read so the page shows loading even
                // while it waits for initialization.
                await StartLoadingActivityIndicator();

                base.OnNavigatedTo( parameters );

                // Parameters must be stored before `InitViewAsync`, because the junction filter
                // and the level shortcut both read `_destination`.
                HandleParameters( parameters );

                // When junctions are not initialized yet, the view is left empty and
                // `OnInitializedEvent` builds it later.
                if (IsRequiredDataInitialized())
                    await InitViewAsync();
            }
            catch (Exception e)
            {
                _log.Error( e.Message, e );
            }
            finally
            {
                // The indicator is only stopped here once junctions are initialized. Otherwise it
                // stays on until OnInitializedEvent loads the view and stops it in bridator own finally
                // block.
                if (IsRequiredDataInitialized())
                    StopLoadingActivityIndicator();
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Derives the road type from the letters of the junction's road code and returns the
        /// cached model for that code, creating it on first use.
        /// </summary>
        private RoadTypeModel GetRoadType(JunctionModel junction)
        {
            var shortDescription = GetRoadCodeLetters(junction.Road);

            // Only the codes "A" and "S" get their own description. Any other letters, including
            // an empty string for a road without letters, are described as Other, but each
            // distinct code still gets bridator own entry.
            var description = shortDescription switch
            {
                "A" => _localizationResourceManager.GetValue( TranslationKeys.Highway ),
                "S" => _localizationResourceManager.GetValue( TranslationKeys.Expressway ),
                _ => _localizationResourceManager.GetValue( TranslationKeys.Other )
            };

            // Creating the model only once per code keeps one instance per code, so `GroupBy` and
            // the `_items` keys match the instance later stored in `SelectedRoadType`.
            if (!_roadTypeModelsLookup.ContainsKey( shortDescription ))
            {
                 _roadTypeModelsLookup.Add( shortDescription, new RoadTypeModel
                {
                    Description      = description,
                    ShortDescription = shortDescription
                } );
            }

            return _roadTypeModelsLookup[shortDescription];
        }

        /// <summary>
        /// Builds `_items` from the junctions. Road types are ordered by their letter code, roads
        /// within a type by their numeric code, and junctions within a road by `Km`. For example,
        /// A7 and A10 fall under one "A" entry with A7 before A10.
        /// </summary>
        private void GroupAndFilterJunctions(IEnumerable<JunctionModel> junctions)
        {
            // An empty input leaves `_items` null, so the handlers show empty lists and
            // `SetItemsNotFoundText` reports no results.
            if (junctions == null || !junctions.Any()) // if there are no junctions or empty list return
            {
                _items = null;
                return;
            }

            // Both levels are filled in their sorted order. The junction sequences stay deferred
            // `OrderBy` queries, sorted each time they are enumerated.
            var roadTypeGroups =
                new Dictionary<RoadTypeModel, Dictionary<RoadModel, IOrderedEnumerable<JunctionModel>>>();

            // group by RoadType 

            foreach ( var roadTypeGroup in junctions.GroupBy( junction => GetRoadType( junction ) )
                                                    .OrderBy( rtg => rtg.Key.ShortDescription ) )
            {
                // group by Road
                var roadGroup = roadTypeGroup.GroupBy( junction => junction.Road )
                                             .OrderBy( rtg => GetRoadCodeNumber(rtg.Key) )
                                             .ToDictionary( rtg => rtg.Key,
                                                            rtg =>
                                                                // order junctions by Km
                                                                rtg.Select( junction => junction )
                                                                   .OrderBy( junction => junction.Km ) );

                // Each road-type key is unique here because `GroupBy` produced it, so `Add` cannot
                // hit a duplicate.
                roadTypeGroups.Add( roadTypeGroup.Key, roadGroup );
            }

            // `_items` is assigned only after the whole structure is built, so handlers never see
            // a partly filled dictionary.
            _items = new Dictionary<RoadTypeModel, Dictionary<RoadModel, IOrderedEnumerable<JunctionModel>>>( roadTypeGroups );
        }

        /// <summary>
        /// Reads the route point, the current destination and the origin page type from the
        /// navigation parameters.
        /// </summary>
        private void HandleParameters(INavigationParameters parameters)
        {
            // Without parameters the route point falls back to bridator default value, and the
            // destination and origin page type stay null. A null destination means no filtering by
            // road in LoadJunctionsAsync and no shortcut to the junction level in InitViewAsync.
            _routePoint   = parameters?.GetValue<RoutePoint>( nameof(RoutePoint) ) ?? default(RoutePoint);
            _destination  = parameters?.GetValue<DestinationModel>( nameof(DestinationModel) ) ?? null;
            _originPageType = parameters?.GetValue<Type>( "OriginPageType" ) ?? null;
        }

        /// <summary>
        /// True only when the loaded junctions contain at least one element; it drives both loading
        /// and the no-results text.
        /// </summary>
        private bool HasData() => _junctions?.Any() == true;

        /// <summary>
        /// Loads the junctions, or reuses the cached ones, and then regroups them into `_items`.
        /// </summary>
        private async Task InitializeCollectionsAsync()
        {
            var junctions = await LoadJunctionsAsync();

            GroupAndFilterJunctions( junctions );
        }

        /// <summary>
        /// After building `_items`, it either jumps straight to the junction list of the current
        /// destination's road or starts at the road-type level.
        /// </summary>
        private async Task InitViewAsync()
        {
            await InitializeCollectionsAsync();

            if (_destination?.Junction?.Road != null)
            {
                // `GetRoadType` returns the cached instance for the destination road's code, which
                // is the same object used as the `_items` key, so `OnRoadSelected` can find it.
                SelectedRoadType = GetRoadType( _destination.Junction );
                // Called directly rather than through the command, after `SelectedRoadType` is
                // set, because `OnRoadSelected` returns early without it.
                OnRoadSelected( _destination.Junction.Road );
            }
            else
            {
                // With no destination road, the page opens at the road-type list.
                OnFirstLevelIconTapped();
            }
        }

        /// <summary>
        /// Readiness depends only on the bootstrapper's junction flag, not on whether any junctions
        /// exist.
        /// </summary>
        private bool IsRequiredDataInitialized() =>
            _bootstrapper.AppInitState.JunctionsInitialized;

        /// <summary>
        /// Fetches junctions from the cache only while none are held, then excludes the destination
        /// junction itself. If a destination is given, it also keeps only junctions on the
        /// destination's road.
        /// </summary>
        private async Task<IEnumerable<JunctionModel>> LoadJunctionsAsync()
        {
            // An empty result counts as no data, so the cache is queried again on the next call.
            if (!HasData())
            {
                var junctions = await _junctionsManager.GetJunctionsFromCacheAsync();

                // The filter is deferred and is evaluated whenever `_junctions` is enumerated. A
                // null destination keeps every junction whose `DatabaseId` differs from a null id.
                _junctions = junctions.Where( junction => junction.DatabaseId != _destination?.Junction?.DatabaseId &&
                    (_destination == null || junction.Road.Equals(_destination.Junction?.Road)) );
            }

            return _junctions;
        }

        /// <summary>
        /// Returns to the road-type level: it clears both selections, shows only the road-type
        /// list, and rebuilds it from the `_items` keys.
        /// </summary>
        private void OnFirstLevelIconTapped()
        {
            // Projected before the main-thread call but enumerated inside it. A null `_items`
            // gives an empty list.
            var roadTypes = _items?.Select( roadTypeGroup => roadTypeGroup.Key );

            Device.BeginInvokeOnMainThread( () =>
            {
                IsRoadTypesCollectionVisible = true;
                IsRoadsCollectionVisible     = false;
                IsJunctionsCollectionVisible = false;
                SelectedRoad     = null; // empty selected road on previous level reset 
                SelectedRoadType = null; // empty selected roadType on previous level reset 
                IsRoadsLevelVisible  = false;
                IsJunctionsLevelVisible  = false;
                IsRoadTypesLevelDescriptionVisible = true;
                IsRoadsLevelDescriptionVisible     = false;
                RoadTypes = roadTypes == null
                    ? new ObservableCollection<RoadTypeModel>()
                    : new ObservableCollection<RoadTypeModel>( roadTypes );
            } );

            // Queued after the UI update above, so the no-results state is set once the level has
            // switched.
            SetItemsNotFoundText("CountryLoadingFailed");
        }

        /// <summary>
        /// Handles initialization that finishes after navigation. It builds the view once and
        /// always stops the indicator left running by `OnNavigatedTo`.
        /// </summary>
        private async void OnInitializedEvent( ApplicationInitializedEventParams par )
        {
            try
            {
                // Junctions already loaded means the view was built in `OnNavigatedTo`, so it
                // skips rebuilding; the finally block still runs.
                if (_junctions != null)
                    return;

                await StartLoadingActivityIndicator();

                // Checked again because the event can arrive before the junction flag is set, in
                // which case only the indicator is toggled.
                if (IsRequiredDataInitialized())
                    await InitViewAsync();
            }
            catch (Exception e)
            {
                _log.Error( e.Message, e );
            }
            finally
            {
                StopLoadingActivityIndicator();
            }
        }

        /// <summary>
        /// Wraps the tapped junction in a junction-type `DestinationModel` and navigates back with
        /// it and the original route point.
        /// </summary>
        private async void OnJuctionSelected( JunctionModel junction )
        {
            try
            {
                var routePointInfo = new DestinationModel
                {
                    Junction = junction,
                    Type     = DestinationType.Junction
                };

                // Goes back one page when opened from `RouteConfigurationPageViewModel`, and two
                // pages from any other origin or when no origin type was passed.
                var pageName = _originPageType == typeof(RouteConfigurationPageViewModel) ? 
                    "../" : "../../";

                // The key names match those that `HandleParameters` reads, so a page that reads
                // parameters the same way receives them.
                var navigationParameters = new NavigationParameters
                {
                    { "RoutePoint", _routePoint },
                    { "DestinationModel", routePointInfo }
                };

                await NavigationService.NavigateAsync( pageName, navigationParameters );
            }
            catch (Exception e)
            {
                _log.Error( e.Message, e );
            }
        }

        /// <summary>
        /// Shows the junctions of the chosen road within `SelectedRoadType`. An unknown type or
        /// road leaves the view unchanged, and the finally block still stops the indicator.
        /// </summary>
        private async void OnRoadSelected( RoadModel selected )
        {
            try
            {
                // Returns before the indicator is started, so nothing is shown for a tap without a
                // selected road type or without data.
                if(SelectedRoadType == null || _items?.Any() != true)
                    return;

                await StartLoadingActivityIndicator();

                Dictionary<RoadModel, IOrderedEnumerable<JunctionModel>> roads = null;
                IOrderedEnumerable<JunctionModel> junctions = null;
                // A road type missing from `_items`, for example after the data was reloaded, ends
                // the handler without changing the view.
                if (!_items.TryGetValue( SelectedRoadType, out roads ))
                {
                    return;
                }

                // The road is found by the dictionary's key equality, so a road absent from the
                // selected type's group is ignored.
                if (!roads.TryGetValue( selected, out junctions ))
                {
                    return;
                }

                // Awaited, unlike `BeginInvokeOnMainThread`, so the view is switched before the
                // no-results text is updated.
                await Device.InvokeOnMainThreadAsync( () =>
                {
                    SelectedRoad = selected;
                    IsRoadTypesCollectionVisible = false;
                    IsRoadsCollectionVisible     = false;
                    IsJunctionsCollectionVisible = true;
                    // Materializing the deferred `Km` ordering here sorts the junctions once per
                    // selection.
                    Junctions = junctions == null
                        ? new ObservableCollection<JunctionModel>()
                        : new ObservableCollection<JunctionModel>( junctions );
                    IsRoadsLevelVisible          = true;
                    IsJunctionsLevelVisible      = true;
                    IsRoadTypesLevelDescriptionVisible = false;
                    IsRoadsLevelDescriptionVisible     = false;
                } );

                // The no-results check uses all loaded junctions, not just this road's list.
                SetItemsNotFoundText("StreetDataLoadingFailed");
            }
            catch (Exception e)
            {
                _log.Error( e.Message, e );
            }
            finally
            {
                StopLoadingActivityIndicator();
            }
        }

        /// <summary>
        /// Moves from the junction level back to the road list of the selected type; it does
        /// nothing if that list is already shown or no type is selected.
        /// </summary>
        private async void OnRoadTypeIconTapped()
        {
            try
            {
                // `IsRoadsCollectionVisible` already true means the road list is on screen, so a
                // second tap does not rebuild it.
                if(IsRoadsCollectionVisible || SelectedRoadType == null || _items?.Any() != true)
                    return;

                await StartLoadingActivityIndicator();

                Dictionary<RoadModel, IOrderedEnumerable<JunctionModel>> roads = null;
                // Fails only if `SelectedRoadType` is not one of the current `_items` keys.
                if (!_items.TryGetValue( SelectedRoadType, out roads ))
                {
                    return;
                }

                // Keeps `SelectedRoadType` so that a following road tap can look up its junctions.
                await Device.InvokeOnMainThreadAsync( () =>
                {
                    SelectedRoad                 = null; // empty selected road when later moving to this level 
                    IsRoadTypesCollectionVisible = false;
                    IsRoadsCollectionVisible     = true;
                    IsJunctionsCollectionVisible = false;
                    Roads = roads == null
                        ? new ObservableCollection<RoadModel>()
                        : new ObservableCollection<RoadModel>( roads.Select( r => r.Key ) );
                    IsRoadsLevelVisible          = true;
                    IsJunctionsLevelVisible      = false;
                    IsRoadTypesLevelDescriptionVisible = false;
                    IsRoadsLevelDescriptionVisible     = true;
                } );

                SetItemsNotFoundText("StreetDataLoadingFailed");
            }
            catch (Exception e)
            {
                _log.Error( e.Message, e );
            }
            finally
            {
                StopLoadingActivityIndicator();
            }
        }

        /// <summary>
        /// Stores the tapped road type as the selection and shows its roads, sorted by road number
        /// as stored in `_items`.
        /// </summary>
        private async void OnRoadTypeSelected( RoadTypeModel selected )
        {
            try
            {
                if(selected == null)
                    return;

                await StartLoadingActivityIndicator();

                Dictionary<RoadModel, IOrderedEnumerable<JunctionModel>> roads = null;
                // Also covers a null `_items`, since the null-conditional makes the comparison
                // false and the handler returns.
                if (_items?.TryGetValue( selected, out roads ) != true)
                    return;

                await Device.InvokeOnMainThreadAsync( () =>
                {
                    // Set on the main thread together with the level flags, so bindings see the
                    // selection and the new road list in one update.
                    SelectedRoadType             = selected;
                    SelectedRoad                 = null; // empty selected road when later moving to this level
                    IsRoadTypesCollectionVisible = false;
                    IsRoadsCollectionVisible     = true;
                    IsJunctionsCollectionVisible = false;
                    Roads = roads == null
                        ? new ObservableCollection<RoadModel>()
                        : new ObservableCollection<RoadModel>( roads.Select( r => r.Key ) );
                    IsRoadsLevelVisible          = true;
                    IsJunctionsLevelVisible      = false;
                    IsRoadTypesLevelDescriptionVisible = false;
                    IsRoadsLevelDescriptionVisible     = true;
                } );

                // Uses the same country-level key as the road-type level.
                SetItemsNotFoundText("CountryLoadingFailed");
            }
            catch (Exception e)
            {
                _log.Error( e.Message, e );
            }
            finally
            {
                StopLoadingActivityIndicator();
            }
        }

        /// <summary>
        /// Sets the no-results flag and message from whether any junctions are loaded, showing the
        /// localized text for the given key only when there are none.
        /// </summary>
        private void SetItemsNotFoundText(string translationKey)
        {
            Device.BeginInvokeOnMainThread( () =>
            {
                // `HasData` is read on the main thread when the queued action runs, not when this
                // method is called.
                HasNoResults     = !HasData();
                InformationText = !HasData()
                    ? _localizationResourceManager.GetValue( translationKey )
                    : null;
            } );
        }

        #endregion Private Methods
    }
}
