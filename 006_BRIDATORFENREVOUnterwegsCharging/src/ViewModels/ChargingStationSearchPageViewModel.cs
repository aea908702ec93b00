/*
 * View model for a page that lists charging stations near a chosen location. On navigation with a
 * "DataInitialized" flag, it reads an optional query builder from the parameters and shows cached
 * stations first. It then fetches the closest stations for SelectedSuggestion, filters them
 * through the search engine when a query builder is present, caches the result and publishes it on
 * the main thread. Assigning a new SelectedSuggestion later runs the same refresh through the
 * OnPropertyChanged override, this time with the loading indicator started. OpenDetailsCommand
 * hands the tapped station and the current list to the details page.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Performance;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Regions.Navigation;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.ChargingStationModule.ViewModels
{
    public class ChargingStationSearchPageViewModel : RegionModelBase
    {
        private readonly IEChargingStationManager _chargingStationManager;
        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly IPerformanceManager _performanceManager;
        private readonly ISearchEngine<EChargingStationModel> _searchEngine;

        /// <summary>
        /// Filter applied to fetched stations; when null, the fetched list is shown unfiltered. It
        /// is overwritten on every OnNavigatedTo, and becomes null when the navigation context or
        /// its parameters are null.
        /// </summary>
        private QueryBuilder<EChargingStationModel> _queryBuilder;
        private ObservableCollection<EChargingStationModel> _chargingStations;
        private string _description;
        private string _entryDescription;
        private bool _hasNoResults;
        private DelegateCommand<EChargingStationModel> _openDetailsCommand;
        private LocationModel _selectedSuggestion;

        public ChargingStationSearchPageViewModel(ILoggerProxy log,
                                                  INavigationServiceProxy navigationService,
                                                  IMatomoAnalyticsDecorator matomoAnalytics,
                                                  IEventAggregator eventAggregator,
                                                  IEChargingStationManager eChargingStationManager,
                                                  ISearchEngine<EChargingStationModel> searchEngine,
                                                  LocalizationResourceManager localizationResourceManager,
                                                  IDistanceCalculationService distanceCalculationService,
                                                  IPerformanceManager performanceManager,
                                                  ISettings settings = null)
            : base(log, navigationService, matomoAnalytics, eventAggregator, settings)
        {
            _chargingStationManager = eChargingStationManager;
            _searchEngine = searchEngine;

            _localizationResourceManager = localizationResourceManager;
            _performanceManager = performanceManager;
            // Set once here, so the entry label follows the localized value at construction time.
            EntryDescription = _localizationResourceManager.GetValue(TranslationKeys.Address);

            // ChargingStations is read when the command runs, not when it is created, so the
            // details page receives whatever list (filtered or not) is displayed at tap time.
            OpenDetailsCommand = new DelegateCommand<EChargingStationModel>(async (model) =>
                                                                   await NavigationService.NavigateAsync(
                                                                       "ChargingStationDetailsPage",
                                                                       new NavigationParameters
                                                                       {
                                                                           {"PointOfInterest", model},
                                                                           {
                                                                               "PointOfInterestNavigatorList",
                                                                               ChargingStations
                                                                           }
                                                                       }));
        }

        public ObservableCollection<EChargingStationModel> ChargingStations
        {
            set
            {
                // ObservableCollection has no value equality, so this only skips re-assignment of
                // the same instance; a new collection with identical items still raises a change.
                if (Equals(ChargingStations, value))
                {
                    return;
                }

                _chargingStations = value;
                OnPropertyChanged();
            }
            get => _chargingStations;
        }

        public string Description
        {
            set
            {
                // Ordinal comparison: strings differing only in case count as different and raise
                // a change.
                if (string.Equals(_description, value, StringComparison.Ordinal))
                {
                    return;
                }

                _description = value;
                OnPropertyChanged();
            }
            get => _description;
        }

        public string EntryDescription
        {
            get => _entryDescription;
            set
            {
                if (string.Equals(_entryDescription, value, StringComparison.Ordinal))
                {
                    return;
                }

                _entryDescription = value;
                OnPropertyChanged();
            }
        }

        public bool HasNoResults
        {
            get => _hasNoResults;
            set
            {
                if (_hasNoResults == value)
                {
                    return;
                }

                _hasNoResults = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand<EChargingStationModel> OpenDetailsCommand
        {
            get => _openDetailsCommand;
            set
            {
                if (Equals(_openDetailsCommand, value))
                {
                    return;
                }

                _openDetailsCommand = value;
                OnPropertyChanged();
            }
        }

        public LocationModel SelectedSuggestion
        {
            get => _selectedSuggestion;
            set
            {
                if (Equals(_selectedSuggestion, value))
                {
                    return;
                }

                _selectedSuggestion = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Declared async void as a framework override, so exceptions cannot reach the caller; they
        /// are caught and logged here. The finally block stops the indicator on every exit,
        /// including when nothing was loaded because "DataInitialized" was missing or false (the
        /// null-conditional comparison with true yields false).
        /// </summary>
        public override async void OnNavigatedTo(INavigationContext navigationContext)
        {
            try
            {
                base.OnNavigatedTo(navigationContext);

                _queryBuilder =
                    navigationContext?.Parameters?.GetValue<QueryBuilder<EChargingStationModel>>("QueryBuilder");
                if (navigationContext?.Parameters?.GetValue<bool>("DataInitialized") == true)
                {
                    // The indicator is started only with a suggestion, because without one
                    // UpdateChargingStationsAsync just clears the list and returns.
                    if (SelectedSuggestion != null)
                    {
                        await StartLoadingActivityIndicator();
                    }

                    await InitializeChargingStationSearchAsync();
                }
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
        /// Every property change on this view model passes through here, but only a
        /// SelectedSuggestion change updates the description and reloads stations with the
        /// indicator started. Task.Run moves the fetch off the UI thread; the UI writes inside it
        /// are marshaled back with InvokeOnMainThreadAsync.
        /// </summary>
        public override async void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            try
            {
                base.OnPropertyChanged(propertyName);
                if (propertyName == nameof(SelectedSuggestion))
                {
                    UpdateDescription();
                    await Task.Run(async () => await UpdateChargingStationsAsync(SelectedSuggestion, true));
                }
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// The steps are awaited in order: description first, then the cached list so something
        /// appears quickly, then the fresh fetch, whose result replaces the cached one. Running
        /// them sequentially keeps the fresh list from being overwritten by the cache.
        /// </summary>
        private async Task InitializeChargingStationSearchAsync()
        {
            try
            {
                UpdateDescription();
                await Task.Run(InitializeSearchChargingStationsFromCache);
                await Task.Run(async () => await UpdateChargingStationsAsync(SelectedSuggestion, false));
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
        }

        private async Task InitializeSearchChargingStationsFromCache()
        {
            try
            {
                // With no suggestion the cache is not read; the following
                // UpdateChargingStationsAsync call then sets an empty list.
                if (SelectedSuggestion == null)
                {
                    return;
                }

                // The cache key is the class name, the same key used when storing in
                // UpdateChargingStationsAsync, so this returns the filtered set from the last
                // successful update on this page.
                var eChargingStations =
                    await _chargingStationManager.GetEChargingStationsFromCacheAsync(nameof(
                                                                                         ChargingStationSearchPageViewModel));

                // A null or empty cache result leaves the current list unchanged.
                if (eChargingStations?.Any() == true)
                {
                    await Device.InvokeOnMainThreadAsync(() =>
                                                             ChargingStations =
                                                                 new ObservableCollection<EChargingStationModel>(
                                                                     eChargingStations));
                }
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Callers pass null when no suggestion is selected. This method has no catch, so
        /// exceptions from the manager or search engine propagate to the callers, which log them.
        /// The finally block still stops the indicator.
        /// </summary>
        private async Task UpdateChargingStationsAsync(LocationModel location = null,
                                                       bool startLoadingActivator = false)
        {
            try
            {
                if (location == null)
                {
                    // The empty list is assigned on the main thread because this method runs
                    // inside Task.Run. HasNoResults is left as it was on this path.
                    await Device.InvokeOnMainThreadAsync(() => ChargingStations = new ObservableCollection<EChargingStationModel>());
                    return;
                }

                if (startLoadingActivator)
                {
                    // Started through the main thread for the same reason; skipped during initial
                    // navigation, where OnNavigatedTo has already started it.
                    await Device.InvokeOnMainThreadAsync(StartLoadingActivityIndicator);
                }

                _performanceManager.Start(PerformanceMetric.ChargingStationsSearchPageLoading_OD);
                var eChargingStations = await _chargingStationManager.GetClosestEChargingStationsAsync(location);

                // When the fetch returns null or no stations, neither the list nor HasNoResults
                // changes, and the performance Stop below is not reached.
                if (eChargingStations != null && eChargingStations.Any())
                {
                    // Example: 20 closest stations with a query builder that matches 5 gives 5
                    // cached and shown, with HasNoResults false. A query matching none gives an
                    // empty list, with HasNoResults true.
                    var filteredChargers = _queryBuilder == null
                                               ? eChargingStations
                                               : _searchEngine.Execute(_queryBuilder, eChargingStations);

                    // The filtered set is stored, not the raw fetch, so the next cache read in
                    // InitializeSearchChargingStationsFromCache shows the same filtered view.
                    _chargingStationManager.StoreEChargingStationInCache(filteredChargers,
                                                                        nameof(ChargingStationSearchPageViewModel));

                    await Device.InvokeOnMainThreadAsync(() =>
                                                             {
                                                                 // Guards against the search engine returning null,
                                                                 // which would otherwise make the
                                                                 // ObservableCollection constructor throw; null is
                                                                 // treated like no matches.
                                                                 ChargingStations = filteredChargers
                                                                                      != null
                                                                                      ? new ObservableCollection<
                                                                                          EChargingStationModel
                                                                                      >(
                                                                                          filteredChargers)
                                                                                      : new
                                                                                          ObservableCollection<
                                                                                              EChargingStationModel
                                                                                          >();

                                                                 HasNoResults = filteredChargers == null
                                                                                || !filteredChargers.Any();
                                                             });

                    _performanceManager.Stop(PerformanceMetric.ChargingStationsSearchPageLoading_OD);
                }
            }
            finally
            {
                // Runs on every exit from this method, including the null-location, empty-result
                // and exception paths.
                StopLoadingActivityIndicator();
            }
        }

        /// <summary>
        /// Example: with a selected suggestion, the description shows the "close by" text; after
        /// clearing the suggestion, it reverts to the search prompt. It must run before the list
        /// update so the heading matches the request in progress.
        /// </summary>
        private void UpdateDescription()
        {
            Description = SelectedSuggestion != null
                              ? _localizationResourceManager.GetValue(TranslationKeys.ChargingStationsCloseBy)
                              : _localizationResourceManager.GetValue(
                                  TranslationKeys.ChargingStationsSearchDescription);
        }
    }
}
