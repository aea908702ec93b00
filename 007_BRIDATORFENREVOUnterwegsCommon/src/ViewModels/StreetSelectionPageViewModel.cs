/*
 * Base view model for a page that lists entries of type T, grouped by country and then by road,
 * where the user picks a country and then a road to open a detail page. On navigation it loads
 * entries through the subclass's LoadItemsAsync and groups them on a worker task into Items, keyed
 * by localized country name. It then builds Countries and CountryTags in a settings-defined order
 * that includes a fallback country, and selects a country. Selecting a country, whether through
 * SelectedCountryTag, a tap or a reload, copies that country's road groups from Items into
 * CountryRoads and updates HasNoResults and InformationText. Subclasses supply the country and
 * road selectors, the data checks and the InitFilter hook.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Regions.Navigation;
using Xamarin.CommunityToolkit.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;

namespace BRIDATOR.FENREVO.Unterwegs.Common.ViewModels
{
    public abstract class StreetSelectionPageViewModel<T> : RegionModelBase
    {
        #region Felder

        /// <summary>
        /// Resolves "&lt;code&gt;-Country" keys to display names, and those display names are also
        /// the keys of Items.
        /// </summary>
        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly IPerformanceManager _performanceManager;
        private readonly IRoadsManager _roadsManager;

        protected readonly IBootstrapper _bootstrapper;


        /// <summary>
        /// Set in the finally block of the first load attempt, so it is set even when loading
        /// fails. Until then SetItemsNotFoundText shows the loading text.
        /// </summary>
        bool _collectionsInitialized;
        /// <summary>
        /// Lets InitStreetView reset the view only on the first navigation to this instance, not
        /// when the user returns to it.
        /// </summary>
        bool _pageInitialized;

        private ObservableCollection<StreetNavCountryModel<T>> _countries;
        private ObservableCollection<string> _countryTags;
        private ICommand _countryIconTappedCommand;
        private ObservableCollection<StreetNavGroupedList<T>> _countryRoads;
        private bool _hasNoResults;
        private string _informationText;
        private bool _isCountrySelectorExpanded;
        /// <summary>
        /// Road groups per country, keyed by the localized country name rather than the country
        /// key. SelectCountry and the country-tap command look groups up by
        /// SelectedCountry.CountryName.
        /// </summary>
        private Dictionary<string, ObservableCollection<StreetNavGroupedList<T>>> _items;
        private DelegateCommand<StreetNavGroupedList<T>> _roadSelected;
        private StreetNavCountryModel<T> _selectedCountry;
        private string _selectedCountryTag;
        private bool _showMessageAmountIcons;
        private ICommand _streetIconTappedCommand;

        #endregion

        #region Properties

        public ObservableCollection<StreetNavCountryModel<T>> Countries
        {
            get => _countries;
            set
            {
                // Collection properties compare by reference. Assigning a new collection raises a
                // change notification, but mutating the current one, such as Items.Clear, does
                // not.
                if (Equals(Countries, value))
                    return;

                _countries = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<string> CountryTags
        {
            get => _countryTags;
            set
            {
                if (Equals(CountryTags, value))
                    return;

                _countryTags = value;
                OnPropertyChanged();
            }
        }

        public ICommand CountryIconTappedCommand
        {
            get => _countryIconTappedCommand;
            set
            {
                if (Equals(_countryIconTappedCommand, value))
                    return;

                _countryIconTappedCommand = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<StreetNavGroupedList<T>> CountryRoads
        {
            get => _countryRoads;
            set
            {
                if (Equals(CountryRoads, value))
                    return;

                _countryRoads = value;
                OnPropertyChanged();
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
                OnPropertyChanged();
            }
        }

        public string InformationText
        {
            get => _informationText;
            set
            {
                if (string.Equals(_informationText, value, StringComparison.Ordinal))
                    return;

                _informationText = value;
                OnPropertyChanged();
            }
        }

        public bool IsCountrySelectorExpanded
        {
            get => _isCountrySelectorExpanded;
            set
            {
                if (_isCountrySelectorExpanded == value)
                    return;

                _isCountrySelectorExpanded = value;
                OnPropertyChanged();
            }
        }

        public Dictionary<string, ObservableCollection<StreetNavGroupedList<T>>> Items
        {
            get => _items;
            set
            {
                if (Equals(Items, value))
                    return;

                _items = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand<StreetNavGroupedList<T>> RoadSelected
        {
            get => _roadSelected;
            set
            {
                if (Equals(RoadSelected, value))
                    return;

                _roadSelected = value;
                OnPropertyChanged();
            }
        }

        public StreetNavCountryModel<T> SelectedCountry
        {
            get => _selectedCountry;
            set
            {
                if (Equals(SelectedCountry, value))
                    return;

                _selectedCountry = value;
                OnPropertyChanged();
            }
        }

        public string SelectedCountryTag
        {
            get => _selectedCountryTag;
            set
            {
                // When the value changes, the OnPropertyChanged override runs SelectCountry for
                // the new tag. Assigning the same value does nothing.
                if (string.Equals(_selectedCountryTag, value, StringComparison.Ordinal))
                    return;

                _selectedCountryTag = value;
                OnPropertyChanged();
            }
        }

        public bool ShowMessageAmountIcons
        {
            get => _showMessageAmountIcons;
            set
            {
                if (_showMessageAmountIcons == value)
                    return;

                _showMessageAmountIcons = value;
                OnPropertyChanged();
            }
        }

        public ICommand StreetIconTappedCommand
        {
            get => _streetIconTappedCommand;
            set
            {
                if (Equals(_streetIconTappedCommand, value))
                    return;

                _streetIconTappedCommand = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Construction

        public StreetSelectionPageViewModel(ILoggerProxy log, IBootstrapper bootstrapper, INavigationServiceProxy navigationService, IMatomoAnalyticsDecorator matomoAnalytics, IEventAggregator eventAggregator, LocalizationResourceManager localizationResourceManager, ISettings settings, IRoadsManager roadsManager, IPerformanceManager performanceManager) : base(log, navigationService, matomoAnalytics, eventAggregator, settings)
        {
            _localizationResourceManager = localizationResourceManager;
            _performanceManager = performanceManager;
            _bootstrapper = bootstrapper;
            _roadsManager = roadsManager;

            // The collections start empty rather than null, because InitStreetView,
            // InitializeCollectionsAsync and SelectCountry use them without null checks.
            Items = new Dictionary<string, ObservableCollection<StreetNavGroupedList<T>>>();
            Countries = new ObservableCollection<StreetNavCountryModel<T>>();
            CountryRoads = new ObservableCollection<StreetNavGroupedList<T>>();

            // Opens the detail page for a tapped road group and passes the group's entries and its
            // road. InitFilter receives the group first, and its return value is ignored here.
            RoadSelected = new DelegateCommand<StreetNavGroupedList<T>>(async (selected) => {
                try 
                {
                    if (selected == null)
                        return;
                    
                    await StartLoadingActivityIndicator();
                    
                    InitFilter(selected);
                    
                    var pageName = GetPageName();

                    // Only types mapped in GetPageName navigate; for any other T the page stays
                    // where it is.
                    if (!string.IsNullOrWhiteSpace(pageName))
                    {
                        await NavigationService.NavigateAsync(pageName, new NavigationParameters()
                        {
                            { "StreetListItems", selected.Items },
                            { "StreetListItemsRoad", selected.Road }
                        });
                    }
                }
                finally 
                {
                    // Runs even when filtering or navigation throws, so the indicator does not
                    // keep spinning.
                    StopLoadingActivityIndicator();
                }
            });

            // Resets the selection and the no-results text without reloading any data.
            StreetIconTappedCommand = new DelegateCommand(InitStreetView);

            CountryIconTappedCommand = new DelegateCommand(async () =>
            {
                try
                {
                    _performanceManager?.StartMetricWithTimePerObjectsResultHandler(PerformanceMetric.StreetSelectionTapCountryIcon_OD);

                    await StartLoadingActivityIndicator();

                    // A true result from the subclass filter clears all groups and ends the
                    // command before CountryRoads is refreshed.
                    if (InitFilter(null))
                    {
                        Items?.Clear();
                        return;
                    }

                    // With no country selected, or with its name missing from Items, an empty
                    // collection is shown, so HasNoResults becomes true.
                    CountryRoads = SelectedCountry != null && Items.TryGetValue(SelectedCountry.CountryName, out var group) ? group : new ObservableCollection<StreetNavGroupedList<T>>();

                    HasNoResults = !CountryRoads.Any();

                    // This key is shown only when there are no results and HasData is false.
                    SetItemsNotFoundText("StreetDataLoadingFailed");

                    _performanceManager?.StopMetricWithTimePerObjectsResultHandler(PerformanceMetric.StreetSelectionTapCountryIcon_OD, CountryRoads.Count, false, GetType().Name.Replace("ViewModel", ""));
                }
                finally
                {
                    StopLoadingActivityIndicator();
                }
            });
        }

        #endregion

        #region Public and Overrides

        /// <summary>
        /// Each selector is fetched and invoked once per entry during grouping. The country code
        /// returned by GetCountry builds both the "&lt;code&gt;-Country" translation key and the
        /// lowercase flag resource name.
        /// </summary>
        public abstract Func<T, string> GetCountry();
        public abstract Func<T, RoadModel> GetRoad();
        /// <summary>
        /// SetItemsNotFoundText uses HasData to tell an empty data set apart from a data set that
        /// the filter has emptied.
        /// </summary>
        public abstract bool HasData();
        public abstract bool IsRequiredDataInitialized();
        public abstract Task<IEnumerable<T>> LoadItemsAsync();

        private void SelectCountry(string countryTag)
        {
            // Matching ignores case, so the tag "AT" finds a country whose key is stored as "at".
            // An unknown tag leaves the current selection unchanged.
            var selectedCountry = Countries.FirstOrDefault(country => country.CountryKey.Equals(countryTag.ToString(), StringComparison.OrdinalIgnoreCase));
            
            if (selectedCountry == null)
                return;

            // If the tag changes, this assignment re-enters this method through OnPropertyChanged,
            // so the model overload runs from the nested call as well as from the call below.
            SelectedCountryTag = countryTag;

            SelectCountry(selectedCountry);
        }

        /// <summary>
        /// Selects the country and refreshes CountryRoads from Items by its localized name. It then
        /// sends an analytics event labelled with T's description, or its type name, and the
        /// upper-case key. The country must be non-null unless InitFilter returns true.
        /// </summary>
        private void SelectCountry(StreetNavCountryModel<T> country)
        {
            SelectedCountry = country;
            _performanceManager?.StartMetricWithTimePerObjectsResultHandler(PerformanceMetric.StreetSelectionSelectingCountry_OD);

            if (InitFilter(null))
            {
                Items?.Clear();
                return;
            }

            // The fallback country added in InitAndFilterCountries has no Items entry when there
            // is no data for it, so it gets an empty list here.
            CountryRoads = Items.TryGetValue(SelectedCountry.CountryName, out var group) ? group : new ObservableCollection<StreetNavGroupedList<T>>();

            var description = CommonHelper.GetDescription(typeof(T));

            // A type with a blank description is reported under its plain type name.
            var senderName = String.IsNullOrWhiteSpace(description) ? typeof(T).Name : description;

            _matomoAnalytics.TrackEvent(MatomoCategory.Navigation, MatomoAction.CountrySelected, $"{senderName}: {SelectedCountry.CountryKey.ToUpper()}");

            HasNoResults = !CountryRoads.Any();

            SetItemsNotFoundText(TranslationKeys.NoTrafficMessages);

            _performanceManager?.StopMetricWithTimePerObjectsResultHandler(PerformanceMetric.StreetSelectionSelectingCountry_OD, CountryRoads?.Count ?? 0, false, GetType().Name);
        }
        /// <summary>
        /// Subclass hook, called with the tapped road group or with null on a country change.
        /// Returning true clears Items and stops the selection early; the default applies no
        /// filter.
        /// </summary>
        public virtual bool InitFilter(StreetNavGroupedList<T> selectedRoad) { return false; }

        /// <summary>
        /// Nothing awaits this async void override, so any exception is caught and logged here.
        /// </summary>
        public override async void OnNavigatedTo(INavigationContext navigationContext)
        {
            try 
            {
                await StartLoadingActivityIndicator();

                base.OnNavigatedTo(navigationContext);

                // Each navigation to the page starts with the country selector collapsed.
                IsCountrySelectorExpanded = false;

                if (!_pageInitialized)
                {
                    InitStreetView();
                    _pageInitialized = true;
                }

                // Items are loaded only once the subclass reports that bridator prerequisite data is
                // ready.
                if (IsRequiredDataInitialized())
                    await InitializeCollectionsAsync();
            }
            catch(Exception e)
            {
                _log.Error(e.Message, e);
            }
            finally
            {
                StopLoadingActivityIndicator();
            }
        }

        /// <summary>
        /// Any change to SelectedCountryTag, from a binding or from code, selects the matching
        /// country after listeners have been notified.
        /// </summary>
        public override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(SelectedCountryTag))
                SelectCountry(SelectedCountryTag);
        }

        /// <summary>
        /// Maps each supported entry type to bridator detail page. Any other T gives null.
        /// </summary>
        private string GetPageName()
        {
            if (typeof(T) == typeof(TrafficModel))
                return "StreetTrafficItemsPage";
            if (typeof(T) == typeof(ConstructionSiteModel))
                return "StreetConstructionSiteItemsPage";
            if (typeof(T) == typeof(ParkAndDriveModel))
                return "StreetParkAndDriveItemsPage";
            if (typeof(T) == typeof(ParkingInfoModel))
                return "StreetRestAreaItemsPage";
            if (typeof(T) == typeof(WebCamModel))
                return "StreetWebcamItemsPage";

            return null;
        }

        #endregion

        #region Protected

         /// <summary>
         /// Builds Items and the country list from the loaded entries, then selects a country. A
         /// null sequence changes nothing, while an empty one still produces the fallback country.
         /// The grouping runs on a worker task, and the bound properties are assigned only after it
         /// finishes.
         /// </summary>
         protected async Task GroupAndFilterItems(IEnumerable<T> items)
         {
             if (items == null)
                 return;

            _performanceManager?.StartMetricWithTimePerObjectsResultHandler(PerformanceMetric.StreetSelectionGroupAndFilteringItems_OD);

            List<StreetNavCountryModel<T>> unfilteredCountries = new List<StreetNavCountryModel<T>>();
            Dictionary<string, ObservableCollection<StreetNavGroupedList<T>>> elements = new Dictionary<string, ObservableCollection<StreetNavGroupedList<T>>>();
             await Task.Run(async () =>
             {
                 // Countries are processed in ascending code order. This order is kept for
                 // countries that the configured order does not list.
                 foreach (var item in items.GroupBy(w => GetCountry().Invoke(w)).OrderBy(x => x.Key))
                 {
                     // The translated name becomes the key in elements, and Add throws if two
                     // codes translate to the same name.
                     var name = _localizationResourceManager.GetValue($"{item.Key}-Country");

                     // Entries are grouped by the RoadModel that GetRoad returns, using that
                     // type's equality.
                     var roads = item.GroupBy(road => GetRoad().Invoke(road));

                     // Feeder roads whose parent has no entries of bridator own still need the parent
                     // listed. Those parents are added as groups with empty Items.
                     var used = (await GetMissingParentRoads(roads)).Select(road => new StreetNavGroupedList<T>()
                     {
                         Road = road,
                         Items = new ObservableCollection<T>(Enumerable.Empty<T>())
                     });

                     // Highways first, then by road code letters and number. A feeder sorts after
                     // bridator main road when the codes are equal.
                     var unused = roads.Select(x => new StreetNavGroupedList<T>
                     {
                         Road = x.Key,
                         Items = new ObservableCollection<T>(x)
                     }).Concat(used).OrderByDescending(x => x.Road.IsHighway).ThenBy(x => x.RoadCodeLetters).ThenBy(x => x.RoadCodeNumber).ThenBy(x => x.Road.IsZubringer);

                     // Only this entry carries road groups. The Countries list gets the key-only
                     // entries built below, and its roads are read back from Items.
                     StreetNavCountryModel<T> countryEntry = new StreetNavCountryModel<T>()
                     {
                         CountryName = name,
                         CountryImage = $"BRIDATOR.FENREVO.Unterwegs.Common.Resources.Flags.{item.Key.ToLower()}.svg",
                         Items = new ObservableCollection<StreetNavGroupedList<T>>(unused)
                     };

                     unfilteredCountries.Add(new StreetNavCountryModel<T>
                     {
                         CountryName = _localizationResourceManager.GetValue($"{item.Key}-Country"),
                         CountryImage = $"BRIDATOR.FENREVO.Unterwegs.Common.Resources.Flags.{item.Key.ToLower()}.svg",
                         CountryKey = item.Key.ToLower()
                     });



                     elements.Add(countryEntry.CountryName, countryEntry.Items);
                 }
             });

             // The dictionary is copied and assigned as a new instance, so Items raises a change
             // notification.
             Items = new Dictionary<string, ObservableCollection<StreetNavGroupedList<T>>>(elements);

            await InitAndFilterCountries(unfilteredCountries);

            // InitAndFilterCountries always leaves at least the default country, so a first
            // country is selected here when none was chosen. Bridator key comes from Countries itself,
            // so SelectCountry always finds it.
            if (SelectedCountry == null && Countries?.Any() == true)
                 SelectCountry(Countries.First().CountryKey);

            // Runs after a country has been selected, because FilterHandling reads
            // SelectedCountry.CountryKey.
            await FilterHandling();

            _performanceManager?.StopMetricWithTimePerObjectsResultHandler(PerformanceMetric.StreetSelectionGroupAndFilteringItems_OD, Items?.Count ?? 0, false, GetType().Name.Replace("ViewModel", ""));
         }

        /// <summary>
        /// Returns a list of all missing parent roads that are used in the provided road group.
        /// </summary>
        private async Task<IEnumerable<RoadModel>> GetMissingParentRoads(IEnumerable<IGrouping<RoadModel, T>> roads)
        {
            // Find (potential) parent road candidates
            var missingParentRoadIds = Enumerable.Empty<int>();
            // For example, a feeder group with ParentRoadId 7, when no group has ExternalId 7,
            // adds 7. Non-feeders and feeders without a parent ID are skipped.
            foreach (var road in roads)
            {
                if (!road.Key.IsZubringer || road.Key.ParentRoadId == null) continue;

                var parentId = road.Key.ParentRoadId.GetValueOrDefault();
                if (missingParentRoadIds.Contains(road.Key.ExternalId)) continue;

                // Check if the parent road is already in the road group
                if (roads.Any(x => x.Key.ExternalId == road.Key.ParentRoadId)) continue;

                missingParentRoadIds = missingParentRoadIds.Append(parentId);
            }

            // Get RoadEntities for found IDs
            return await _roadsManager.GetRoadsById(missingParentRoadIds);
        }

        #endregion

        #region Private

        /// <summary>
        /// Points SelectedCountry at the matching instance in the rebuilt Countries, so the
        /// selection survives a reload, and then reapplies it. If the key is no longer listed, the
        /// old object stays selected with its Items emptied. SelectedCountry must be set before
        /// this runs.
        /// </summary>
        private Task FilterHandling()
        {
            var country = Countries.FirstOrDefault(x => x.CountryKey == SelectedCountry.CountryKey);
            if (country == null)
                SelectedCountry.Items = new ObservableCollection<StreetNavGroupedList<T>>();
            else
                SelectedCountry = country;

            SelectCountry(SelectedCountry);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Builds Countries and CountryTags and makes sure the AT fallback entry is present. With
        /// empty input only the fallback is listed, and setting its tag selects it through
        /// OnPropertyChanged.
        /// </summary>
        private async Task InitAndFilterCountries(List<StreetNavCountryModel<T>> unfilteredCountries)
        {
            StreetNavCountryModel<T> defaultCountry = new StreetNavCountryModel<T>
            {
                CountryKey = "AT",
                CountryName = _localizationResourceManager.GetValue("AT-Country"),
                CountryImage = $"BRIDATOR.FENREVO.Unterwegs.Common.Resources.Flags.at.svg",
            };

            if (unfilteredCountries == null || !unfilteredCountries.Any())
            {
                Countries = new ObservableCollection<StreetNavCountryModel<T>>
                {
                    defaultCountry
                };
                CountryTags = new ObservableCollection<string>
                {
                    defaultCountry.CountryKey
                };
                SelectedCountryTag = defaultCountry.CountryKey;
                
                return;
            }

            // The comparison ignores case because data keys are lowercase while the fallback key
            // is "AT".
            if (unfilteredCountries.FirstOrDefault(country => country.CountryKey.Equals(defaultCountry.CountryKey, StringComparison.OrdinalIgnoreCase)) == null)
                unfilteredCountries.Add(defaultCountry);

            IOrderedEnumerable<StreetNavCountryModel<T>> filteredList = null;

            await Task.Run(() =>
            {
                // For example, CountryOrder "at;de" with countries de, it and at gives the ranks
                // at=0, de=1 and it=Int32.MaxValue, so the list becomes at, de, it. Countries with
                // equal rank keep their input order because OrderBy is stable.
                var countryFilter = _settings.Global().CountryOrder.Split(";");
                var lookup = Enumerable.Range(0, countryFilter.Length).ToDictionary(country => countryFilter[country]);

                foreach (var country in unfilteredCountries)
                {
                    // Lookup keys are the settings entries as written, and they are matched
                    // against lowercased country keys.
                    if(!lookup.TryGetValue(country.CountryKey.ToLower(), out var _))
                        lookup[country.CountryKey.ToLower()] = Int32.MaxValue;
                }

                filteredList = unfilteredCountries.OrderBy(country => lookup[country.CountryKey.ToLower()]);

            });

            Countries = new ObservableCollection<StreetNavCountryModel<T>>(filteredList);
            var items = filteredList.Select(item => item.CountryKey);
            CountryTags = new ObservableCollection<string>(items);
        }

        /// <summary>
        /// Reloads every entry and rebuilds the groups. Items is cleared first, so a failed load
        /// leaves no groups. Errors are logged, and the loading flag is set whatever the outcome.
        /// </summary>
        private async Task InitializeCollectionsAsync()
        {
            try
            {
                Items.Clear();

                var items = await LoadItemsAsync();

                // A null result is treated like an empty one, and GroupAndFilterItems still runs
                // afterwards.
                if (!items?.Any() ?? true)
                {
                    InformationText = TranslationHelper.GetResource(TranslationKeys.NoTrafficMessages);
                    HasNoResults = true;
                }

                await GroupAndFilterItems(items);
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
            finally
            {
                StopLoadingActivityIndicator();
                _collectionsInitialized = true;
            }
        }

        /// <summary>
        /// Clears the selection without touching Items, Countries or CountryRoads. A later
        /// selection reapplies CountryRoads.
        /// </summary>
        private void InitStreetView()
        {
            SelectedCountry = null;
            // With no countries built yet, the page shows bridator no-results state.
            HasNoResults = !Countries.Any();
            SetItemsNotFoundText(TranslationKeys.NoTrafficMessages);
        }

        /// <summary>
        /// Chooses the message from the state: before the first load finishes, the loading text;
        /// with no results and no data, the given key; with no results but data present, the filter
        /// text; otherwise no text. For example, after loading, HasNoResults true and HasData false
        /// shows the caller's key.
        /// </summary>
        private void SetItemsNotFoundText(string translationKey)
        {
            if (!_collectionsInitialized)
                InformationText = TranslationHelper.GetResource(TranslationKeys.LoadingData);
            else if (HasNoResults && !HasData())
                InformationText = TranslationHelper.GetResource(translationKey);
            else if (HasNoResults && HasData())
                InformationText = TranslationHelper.GetResource(TranslationKeys.FilterNoResult);
            else
                InformationText = null;
        }

        #endregion
    }
}
