/*
 * Lists sales locations near a chosen location suggestion and opens the details page for a tapped
 * entry. On navigation it reads a query builder and a data-initialized flag from the parameters.
 * When the flag is true, it fills the list first from the filter's cache and then from a fresh
 * query. Each later change of SelectedSuggestion runs the query again through the
 * OnPropertyChanged override, this time with the loading indicator shown.
 */
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule.Interfaces;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Regions.Navigation;
using Syncfusion.Data.Extensions;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule.ViewModels
{
    public class SalesLocationSearchPageViewModel : RegionModelBase
    {
        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly ISalesLocationsFilter _salesLocationFilter;
        /// <summary>
        /// Set only in OnNavigatedTo and passed unchanged to every filter query; it is null when
        /// the navigation context or its parameters are null.
        /// </summary>
        private QueryBuilder<SalesLocationModel> _queryBuilder;

        private string _entryDescription;
        private bool _hasNoResults;
        private DelegateCommand<SalesLocationModel> _openDetailsCommand;
        private ObservableCollection<SalesLocationModel> _salesLocations;
        private LocationModel _selectedSuggestion;

        public SalesLocationSearchPageViewModel(
            ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            ISettings settings,
            LocalizationResourceManager localizationResourceManager,
            ISalesLocationsFilter salesLocationFilter)
            : base(
                  log,
                  navigationService,
                  matomoAnalytics,
                  eventAggregator,
                  settings)
        {
            _localizationResourceManager = localizationResourceManager;
            _salesLocationFilter = salesLocationFilter;

            // The localized text is read once into a plain string here, so the property does not
            // follow later changes on its own.
            EntryDescription = _localizationResourceManager.GetValue(TranslationKeys.Address);

            // The details page gets both the tapped model and the current SalesLocations
            // collection, so it can work with the same list the search page shows.
            OpenDetailsCommand = new DelegateCommand<SalesLocationModel>(async (model) =>
            {
                var navigationParams = new NavigationParameters
                {
                    { "PointOfInterest", model },
                    { "PointOfInterestNavigatorList", SalesLocations },
                };
                await navigationService.NavigateAsync(nameof(Views.SalesLocationDetailsPage), navigationParams);
            });
        }

        #region bindable properties

        public string EntryDescription
        {
            get => _entryDescription;
            set
            {
                // Ordinal comparison means only an exact text change raises a notification.
                if (string.Equals(_entryDescription, value, StringComparison.Ordinal)) return;

                _entryDescription = value;
                OnPropertyChanged(nameof(EntryDescription));
            }
        }

        public bool HasNoResults
        {
            get => _hasNoResults;
            set
            {
                if (_hasNoResults == value) return;

                _hasNoResults = value;
                OnPropertyChanged(nameof(HasNoResults));
            }
        }

        public DelegateCommand<SalesLocationModel> OpenDetailsCommand
        {
            get => _openDetailsCommand;
            set
            {
                if (Equals(OpenDetailsCommand, value))
                    return;
                _openDetailsCommand = value;
                OnPropertyChanged(nameof(OpenDetailsCommand));
            }
        }
        public ObservableCollection<SalesLocationModel> SalesLocations
        {
            set
            {
                if (Equals(SalesLocations, value))
                    return;
                _salesLocations = value;
                OnPropertyChanged(nameof(SalesLocations));
            }
            get => _salesLocations;
        }

        public LocationModel SelectedSuggestion
        {
            get => _selectedSuggestion;
            set
            {
                if (Equals(_selectedSuggestion, value))
                    return;
                _selectedSuggestion = value;
                OnPropertyChanged(nameof(SelectedSuggestion));

            }
        }

        #endregion

        /// <summary>
        /// The base method returns void, so this is async void and any exception cannot reach the
        /// caller; it is caught and logged here instead.
        /// </summary>
        public override async void OnNavigatedTo(INavigationContext context)
        {
            try
            {
                base.OnNavigatedTo(context);

                _queryBuilder = context?.Parameters?.GetValue<QueryBuilder<SalesLocationModel>>("QueryBuilder");

                // The null-conditional access makes this a bool?, and the "is true" test treats
                // both null and false as not initialized.
                var dataInitialized = context?.Parameters?.GetValue<bool>("DataInitialized");
                if (dataInitialized is true)
                {
                    // The indicator is only worth starting when a suggestion exists, because
                    // without one no query runs.
                    if (SelectedSuggestion is not null)
                        await StartLoadingActivityIndicator();

                    await InitializeSalesLocationSearchAsync();
                }

                // Request images from Custom Image API.
                _eventAggregator.GetEvent<CustomImageReloadEvent>().Publish();
            }
            catch (Exception exception)
            {
                _log.Error(exception.Message, exception);
            }
            finally
            {
                // Runs on success, on failure and when no load happened; stopping the indicator
                // when it was never started is harmless.
                StopLoadingActivityIndicator();
            }
        }

        /// <summary>
        /// Every property notification passes through here, and base runs first so bindings are
        /// updated before any reload starts. A reload sets SalesLocations and HasNoResults, which
        /// come back through this method but do not match SelectedSuggestion, so there is no loop.
        /// </summary>
        public override async void OnPropertyChanged(string propertyName)
        {
            try
            {
                base.OnPropertyChanged(propertyName);

                if (propertyName is nameof(SelectedSuggestion))
                {
                    // Passing true shows the indicator because this reload comes from a user
                    // selection rather than from navigation.
                    await UpdateSalesLocations(true);
                }
            }
            catch (Exception exception)
            {
                _log.Error(exception.Message, exception);
            }
        }

        #region private methods

        private async Task InitializeSalesLocationSearchAsync()
        {
            try
            {
                // The cache fills the list right away, and the awaited query then replaces it with
                // fresh results.
                InitializeSalesLocationsFromCache();

                await UpdateSalesLocations();
            }
            catch (Exception exception)
            {
                _log.Error(exception.Message, exception);
            }
        }

        private void InitializeSalesLocationsFromCache()
        {
            try
            {
                // Without a suggestion the existing list is left untouched.
                if (SelectedSuggestion is null)
                    return;

                // The result is used directly as a sequence, not awaited; a null or empty result
                // leads to an empty collection.
                var salesLocationsFromCache = _salesLocationFilter.GetFromCacheAsync(nameof(SalesLocationSearchPageViewModel));
                SalesLocations = salesLocationsFromCache is not null && salesLocationsFromCache.Any()
                    ? new ObservableCollection<SalesLocationModel>(salesLocationsFromCache)
                    : new ObservableCollection<SalesLocationModel>();
            }
            catch (Exception exception)
            {
                _log.Error(exception.Message, exception);
            }
        }

        /// <summary>
        /// There is no catch here, so exceptions reach the callers, which log them; the finally
        /// block still stops the indicator.
        /// </summary>
        private async Task UpdateSalesLocations(bool startLoadingActivityIndicator = false)
        {
            try
            {
                if (SelectedSuggestion is not null)
                {
                    if (startLoadingActivityIndicator)
                        await StartLoadingActivityIndicator();

                    // Sends the suggestion's coordinates, the query builder from navigation and
                    // the remaining fixed arguments exactly as written.
                    var salesLocations = await _salesLocationFilter.GetAsync(
                        nameof(SalesLocationSearchPageViewModel),
                        SelectedSuggestion.Latitude,
                        SelectedSuggestion.Longitude,
                        20,
                        _queryBuilder,
                        null,
                        true);

                    // A new collection is built every time, so the setter's Equals check sees a
                    // different reference and raises a notification even when the contents are the
                    // same.
                    SalesLocations = salesLocations is not null && salesLocations.Any()
                        ? new ObservableCollection<SalesLocationModel>(salesLocations)
                        : new ObservableCollection<SalesLocationModel>();

                    // HasNoResults is only updated in this branch; when there is no suggestion it
                    // keeps its previous value.
                    HasNoResults = !SalesLocations.Any();
                }
                else
                {
                    // Clears the list by assigning a new empty collection, which also notifies
                    // bindings.
                    SalesLocations = new ObservableCollection<SalesLocationModel>();
                }
            }
            finally
            {
                StopLoadingActivityIndicator();
            }
        }

        #endregion
    }
}
