using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.ApiClient;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.BackendServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.ViewModels
{
    /// <summary>
    /// Represents the ViewModel for the AddressSelectionPage
    /// </summary>
    [Description("Address selection")]
    public class AddressSelectionPageViewModel : ViewModelBase
    {
        #region Members

        /// <summary>
        /// Service used to fetch the location data
        /// </summary>
        private readonly IRodisService _rodisService;

        /// <summary>
        /// Manager for retrieving and caching destinations.
        /// </summary>
        private readonly IDestinationManager _destinationManager;

        /// <summary>
        /// Check for local permissions
        /// </summary>
        private readonly IPermissions _permissions;

        /// <summary>
        /// Service used to fetch the current location
        /// </summary>
        private readonly ILocationService _locationService;

        /// <summary>
        /// Service for displaying dialogs.
        /// </summary>
        private readonly IDialogsService _dialogsService;

        /// <summary>
        /// Manager for handling device related actions.
        /// </summary>
        private readonly IDeviceSettingsManager _deviceSettingsManager;

        /// <summary>
        /// The localization resource manager instance
        /// </summary>
        private readonly LocalizationResourceManager _localizationResourceManager;

        /// <summary>
        /// a cancellation token source for Address Search
        /// </summary>
        private CancellationTokenSource _addressSearchTokenSource;

        /// <summary>
        /// The route point (origin or destination) the address is selected for
        /// </summary>
        private RoutePoint _routePoint;

        /// <summary>
        /// The selected address suggestion
        /// </summary>
        private LocationModel _selectedSuggestion;
        
        /// <summary>
        /// The entry text that contains the value that the user inputted
        /// </summary>
        private string _entryText = string.Empty;

        /// <summary>
        /// The backing field of the property <see cref="PlaceholderText"/>
        /// </summary>
        private string _placeholderText;

        /// <summary>
        /// The suggestions that are received from the <see cref="IRodisService"/>
        /// </summary>
        private IEnumerable<LocationModel> _suggestions;

        /// <summary>
        /// The last addresses the user has interacted with
        /// </summary>
        private IEnumerable<LocationModel> _lastAddresses;

        /// <summary>
        /// The command to handle selecting an address suggestion
        /// </summary>
        private DelegateCommand<LocationModel> _addressSelectedCommand;

        /// <summary>
        /// Command for handling the location option read command
        /// </summary>
        private DelegateCommand _locationRequestedCommand;

        /// <summary>
        /// Command for handling the highway option read command
        /// </summary>
        private DelegateCommand _highwayRequestedCommand;

        /// <summary>
        /// Flag to control the visibility of the location option row
        /// </summary>
        private bool _isLocationOptionAvailable;

        /// <summary>
        /// Determines whether the highway option should be displayed based on configured route points.
        /// </summary>
        private bool? _isHighwayMotorwayOptionAvailable;

        /// <summary>
        /// Flag to control the visibility of the highway option row
        /// </summary>
        private bool _isHighwayMotorwayOptionVisible;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="log">Logging service</param>
        /// <param name="navigationService">Navigation service</param>
        /// <param name="matomoAnalytics">Matomo tracking service</param>
        /// <param name="eventAggregator">Payload for the event</param>
        /// <param name="themeService">the <see cref="IThemeService"/> manages the theme of the <see cref="Implementations.ViewModelBase.ViewModelBase"/></param>
        /// <param name="accessibilityService">the <see cref="IAccessibilityService"/> manages the accessibilitystate of the <see cref="Implementations.ViewModelBase.ViewModelBase"/> and provides the accessibilitylabels</param>
        /// <param name="settings">the <see cref="ISettings"/> for <see cref="ViewModelBase"/></param>
        /// <param name="browserProxy">the <see cref="IBrowserProxy"/> manages the opening of <see cref="Uri"/> on browsers</param>
        /// <param name="rodisService">Service used to fetch location data</param>
        /// <param name="destinationManager">The destination manager</param>
        /// <param name="pageDialogService">The page dialog service.</param>
        /// <param name="permissions">Check for local permissions</param>
        /// <param name="locationService">Service used to fetch the current location</param>
        /// <param name="dialogsService">Service to send dailogs messages to the user</param>
        /// <param name="deviceSettingsManager">Service to open device settings</param>
        /// <param name="localizationResourceManager">The localization resource manager instance</param>
        public AddressSelectionPageViewModel(ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            IThemeService themeService,
            IAccessibilityService accessibilityService,
            ISettings settings,
            IBrowserProxy browserProxy,
            IRodisService rodisService,
            IDestinationManager destinationManager,
            IPageDialogService pageDialogService,
            IPermissions permissions,
            ILocationService locationService,
            IDialogsService dialogsService,
            IDeviceSettingsManager deviceSettingsManager,
            LocalizationResourceManager localizationResourceManager) 
            : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService, settings, browserProxy, pageDialogService)
        {
            _rodisService = rodisService;
            _destinationManager = destinationManager;
            _permissions = permissions;
            _locationService = locationService;
            _dialogsService = dialogsService;
            _deviceSettingsManager = deviceSettingsManager;
            _localizationResourceManager = localizationResourceManager;
            // Setting SelectedSuggestion triggers the navigation in OnPropertyChanged, so the
            // command only has to assign it.
            AddressSelectedCommand = new DelegateCommand<LocationModel>(suggestion => { SelectedSuggestion = suggestion; });
            // The async lambda makes the command fire-and-forget. HandleLocationSelected catches
            // bridator own exceptions.
            LocationRequestedCommand = new DelegateCommand(async () => { await HandleLocationSelected(); });
            HighwayRequestedCommand = new DelegateCommand(async () => { await HandleHighwayOptionSelected(); });
        }

        #region Properties

        /// <summary>
        /// The selected suggestion
        /// </summary>
        public LocationModel SelectedSuggestion
        {
            get => _selectedSuggestion;
            set
            {
                // Equal values raise no change. Picking the suggestion that is already selected
                // therefore does not navigate again.
                if (Equals(_selectedSuggestion, value))
                {
                    return;
                }

                _selectedSuggestion = value;
                OnPropertyChanged(nameof(SelectedSuggestion));
            }
        }

        /// <summary>
        /// The entry text which contains the user inputted value
        /// </summary>
        public string EntryText
        {
            get => _entryText;
            set
            {
                // Ordinal comparison means only a real text change starts a new search and cancels
                // the previous one.
                if (string.Equals(_entryText, value, StringComparison.Ordinal))
                {
                    return;
                }
                
                _entryText = value;
                // HasElements depends on the text length, so it is refreshed with every text
                // change.
                OnPropertyChanged(nameof(HasElements));
                OnPropertyChanged(nameof(EntryText));
            }
        }

        /// <summary>
        /// The PlaceholderText that the <see cref="IPlaceholderView.Placeholder"/> holds
        /// </summary>
        public string PlaceholderText
        {
            get => _placeholderText;
            set
            {
                if (string.Equals(_placeholderText, value, StringComparison.Ordinal))
                {
                    return;
                }
                
                _placeholderText = value;
                OnPropertyChanged(nameof(PlaceholderText));
            }
        }

        /// <summary>
        /// All suggestions returned by the location service
        /// </summary>
        public IEnumerable<LocationModel> Suggestions
        {
            get => _suggestions;
            set
            {
                // This compares references, so assigning a new collection always notifies even if
                // bridator contents are the same.
                if (Equals(Suggestions, value))
                {
                    return;
                }
                _suggestions = value;
                OnPropertyChanged(nameof(HasElements));
                OnPropertyChanged(nameof(Suggestions));
            }
        }

        /// <summary>
        /// The last addresses the user has interacted with
        /// </summary>
        public IEnumerable<LocationModel> LastAddresses
        {
            get => _lastAddresses;
            set
            {
                if (Equals(LastAddresses, value))
                {
                    return;
                }
                    
                _lastAddresses = value;
                OnPropertyChanged(nameof(HasElements));
                OnPropertyChanged(nameof(LastAddresses));
            }
        }

        /// <summary>
        /// The command to handle selecting an address suggestion
        /// </summary>
        public DelegateCommand<LocationModel> AddressSelectedCommand
        {
            get => _addressSelectedCommand;
            set
            {
                if (Equals(AddressSelectedCommand, value))
                {
                    return;
                }

                _addressSelectedCommand = value;
                OnPropertyChanged(nameof(AddressSelectedCommand));
            }
        }

        /// <summary>
        /// Command for handling the location option read command
        /// </summary>
        public DelegateCommand LocationRequestedCommand
        {
            get => _locationRequestedCommand;
            set
            {
                if (Equals(_locationRequestedCommand, value))
                {
                    return;
                }
                _locationRequestedCommand = value;
                OnPropertyChanged(nameof(LocationRequestedCommand));
            }
        }

        /// <summary>
        /// Command for handling the highway option read command
        /// </summary>
        public DelegateCommand HighwayRequestedCommand
        {
            get => _highwayRequestedCommand;
            set
            {
                if (Equals(_highwayRequestedCommand, value))
                {
                    return;
                }
                _highwayRequestedCommand = value;
                OnPropertyChanged(nameof(HighwayRequestedCommand));
            }
        }

        /// <summary>
        /// Flag to control the visibility of the location option row
        /// </summary>
        public bool IsLocationOptionAvailable
        {
            get => _isLocationOptionAvailable;
            set
            {
                if (_isLocationOptionAvailable == value)
                {
                    return;
                }

                _isLocationOptionAvailable = value;
                OnPropertyChanged(nameof(IsLocationOptionAvailable));
            }
        }

        /// <summary>
        /// Flag to control the visibility of the highway option row
        /// </summary>
        public bool IsHighwayMotorwayOptionAvailable 
        {
            // This property is backed by the visibility field, while
            // _isHighwayMotorwayOptionAvailable keeps the caller's permission.
            get => _isHighwayMotorwayOptionVisible;
            set
            {
                if (_isHighwayMotorwayOptionVisible == value)
                {
                    return;
                }

                _isHighwayMotorwayOptionVisible = value;
                OnPropertyChanged(nameof(IsHighwayMotorwayOptionAvailable));
            }
        }

        /// <summary>
        /// Indicates if any entries are available
        /// </summary>
        public bool HasElements
        {
            // && binds tighter than ||, so any suggestion is enough on bridator own, while last
            // addresses only count when the entry is empty or longer than 3 characters. For
            // example, "Ber" (length 3) with no suggestions gives false even if last addresses
            // exist.
            get => (Suggestions?.Any() ?? false) 
                   || (LastAddresses?.Any() ?? false) && EntryText.Length is > 3 or < 1;
        }

        #endregion

        /// <summary>
        /// Fires when navigated to this page
        /// </summary>
        /// <param name="parameters">Provided navigation parameters</param>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The route point is sent back with every result so the caller knows whether it was
            // the origin or the destination.
            _routePoint = parameters.GetValue<RoutePoint>("RoutePoint");
            
            // this decides if the origin or destination placeholder should be used
            PlaceholderText = _routePoint == RoutePoint.Origin 
                ? _localizationResourceManager.GetValue(TranslationKeys.SelectStartLocation) 
                : _localizationResourceManager.GetValue(TranslationKeys.SelectDestinationLocation);

            // The title from the first navigation is kept. Later back navigations do not replace
            // it.
            if (Title == null)
            {
                Title = parameters.GetValue<string>("Title");
            }
            
            // we get the incoming selected location as a navigation parameter and then update the ui, this would be necessary if the user returns to this page from the sub-page junction selection
            // and he did not complete the selection there, so the sub-page is not sending a location back
            // It is set on the field: through the property it would be sent straight back as the choice.
            _selectedSuggestion = parameters?.GetValue<LocationModel>("Location");
            
            // EntryText is only filled for a location that has a valid address. Otherwise the
            // user's text stays as it is.
            if (SelectedSuggestion?.IsValidWithAddress == true)
            {
                EntryText = SelectedSuggestion?.Address;
            }

            // GetValue returns false when the key is absent, so the location row is hidden unless
            // the caller asks for it.
            IsLocationOptionAvailable = parameters.GetValue<bool>("AllowLocationSelection");

            // using dirty flag to ensure that is set only once across the instance lifetime
            _isHighwayMotorwayOptionAvailable ??= parameters.GetValue<bool>("AllowHighwaySelection");

            // The nullable field keeps the caller's permission, and this property controls whether
            // the row is shown right now. The text handler can hide the row without losing that
            // permission.
            IsHighwayMotorwayOptionAvailable = _isHighwayMotorwayOptionAvailable ?? false;

            if (parameters.GetValue<bool>("ShowLastAddresses"))
            {
                // Loading runs in the background and is not awaited, so navigation is not blocked
                // by cache access. Failures are logged inside LoadLastAddresses.
                Task.Run(async () => { await LoadLastAddresses(); });
            }
        }

        /// <summary>
        /// Invoke when a property is changed
        /// </summary>
        /// <param name="propertyName">propertyName</param>
        public override async void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // This is async void, so exceptions would otherwise escape to the synchronization
            // context. Everything is caught and logged.
            try
            {
                base.OnPropertyChanged(propertyName);
                // Choosing a suggestion with a non-empty address closes the page and hands the
                // location and route point back to the caller. Suggestions without an address stay
                // selected and the page stays open.
                if (propertyName == nameof(SelectedSuggestion) && SelectedSuggestion != null && !SelectedSuggestion.Address.IsEmptyOrNull())
                {
                    await NavigationService.GoBackAsync(new NavigationParameters
                    {
                        { "Location", SelectedSuggestion },
                        { "RoutePoint", _routePoint }
                    });
                }

                if (propertyName == nameof(EntryText))
                {
                    // Each keystroke cancels the search started for the previous text and gets a
                    // fresh token, so a slower earlier request cannot overwrite results for newer
                    // text.
                    _addressSearchTokenSource?.Cancel();
                    _addressSearchTokenSource?.Dispose();
                    _addressSearchTokenSource = new CancellationTokenSource();
                    var ct = _addressSearchTokenSource.Token;

                    // hide highway option when customer has started inputting or if the option was not available in the first place
                    IsHighwayMotorwayOptionAvailable = string.IsNullOrEmpty(EntryText) && _isHighwayMotorwayOptionAvailable == true;

                    // The search runs off the UI thread and is not awaited. The text is passed as
                    // a value so later edits do not change what this search looks for.
                    Task.Run(async () => { await GetAddressesSuggestions(EntryText, ct); }, ct);
                }
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Fetches suggestions for the given address
        /// </summary>
        /// <param name="addressText">address to fetch suggestions for</param>
        /// <param name="token">cancellation token</param>
        private async Task GetAddressesSuggestions(string addressText, CancellationToken token)
        {
            try
            {
                // No search runs when the text equals the selected address, for example when
                // OnNavigatedTo fills EntryText from a returned location. This keeps the selection
                // from being cleared right after it is shown.
                if (addressText.Equals(SelectedSuggestion?.Address))
                {
                    return;
                }

                // This checks the current EntryText rather than addressText, so results are
                // cleared whenever the field holds fewer than 3 characters.
                if (!Suggestions.IsEmptyOrNull() && EntryText.Length < 3)
                {
                    Device.BeginInvokeOnMainThread(() => { Suggestions = new ObservableCollection<LocationModel>(); });
                }

                // Setting null raises a change, but OnPropertyChanged only navigates back for a
                // non-null suggestion with an address, so this just clears the selection.
                SelectedSuggestion = null;

                // At least 3 non-blank characters are needed before the service is queried.
                if (string.IsNullOrWhiteSpace(addressText) || addressText.Length < 3)
                {
                    return;
                }

                token.ThrowIfCancellationRequested();
                // The token is checked before and after the service call because the call itself
                // takes no token. A search cancelled while waiting is dropped once the response
                // arrives.
                var response = await Task.Run(async () => await _rodisService.GetLocationAsync(addressText), token);
                token.ThrowIfCancellationRequested();
                if (response?.IsSuccess == true && (response.Data?.Any() ?? false))
                {
                    // Select is lazy, so conversion runs when the UI enumerates Suggestions.
                    // Missing coordinates become 0 through GetValueOrDefault.
                    var convertedData = response.Data.Select(rl => new LocationModel(rl.Name, rl.Latitude.GetValueOrDefault(), rl.Longitude.GetValueOrDefault(), rl.Id));
                    token.ThrowIfCancellationRequested();
                    // Suggestions raises property changes bound to the view, so it is assigned on
                    // the main thread.
                    Device.BeginInvokeOnMainThread(() => { Suggestions = convertedData; });
                }
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Loads the addresses the user has used, most recent first
        /// </summary>
        private async Task LoadLastAddresses()
        {
            try
            {
                var destinations = await _destinationManager.GetDestinationsFromCacheAsync();

                // Newest usage comes first. The list is fully built before being assigned, so the
                // UI never sees a partly filled list.
                var data = destinations.OrderByDescending(x => x.UsageTimestamp);
                var lastAddresses = new List<LocationModel>();
                foreach (var destinationModel in data)
                {
                    lastAddresses.Add(new LocationModel(destinationModel.Address, destinationModel.LocationCoordinates.Latitude, destinationModel.LocationCoordinates.Longitude, destinationModel.LocationId));
                }

                // LastAddresses drives bindings and HasElements, so it is set on the main thread.
                Device.BeginInvokeOnMainThread(() => { LastAddresses = lastAddresses; });
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Handles checking if location is available and fetching the location
        /// </summary>
        private async Task HandleLocationSelected()
        {
            try 
            {
                LocationModel currentLocation = null;
                // Only WhenInUse permission is checked. Background location is not required to
                // read the current position once.
                var locationPermissionStatus = await _permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                switch (locationPermissionStatus)
                {
                    case PermissionStatus.Granted:
                        currentLocation = (await _locationService.GetCurrentLocationAsync(false, false)).Location;
                        break;
                    case PermissionStatus.Denied:
                        // Denied does not show the system prompt again, so the user is offered the
                        // device settings instead and the page stays open.
                        await ShowLocationSettingsDialog();
                        return;
                    case PermissionStatus.Unknown:
                        // After the system prompt the method returns without reading a location.
                        // The user has to tap the option again once permission is granted.
                        await _permissions.RequestAsync<Permissions.LocationWhenInUse>();
                        return;
                        
                        default:
                        // Other statuses, such as Restricted or Disabled, are only logged and the
                        // page stays open.
                        _log.Error($"Unhandled or unknown location permission status: {locationPermissionStatus}",null);
                        return;
                }
                
                
                // Only reached on Granted. The location returned by the service is sent back, even
                // if it is null.
                await NavigationService.GoBackAsync(new NavigationParameters
                {
                    { "Location", currentLocation },
                    { "RoutePoint", _routePoint }
                });
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Handles navigation to the highway selection page
        /// </summary>
        private async Task HandleHighwayOptionSelected()
        {
            try
            {
                // The junction page is pushed on top of this one. When it returns without a
                // selection, OnNavigatedTo runs again with a null Location.
                await NavigationService.NavigateAsync("RouteConfigurationJunctionSelection");
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Handles displaying the location settings dialog
        /// </summary>
        private async Task ShowLocationSettingsDialog()
        {
            try
            {
                var title = _localizationResourceManager.GetValue(TranslationKeys.LocationDialogTitle);
                var message = _localizationResourceManager.GetValue(TranslationKeys.LocationDialogMessage);
                var accept = _localizationResourceManager.GetValue(TranslationKeys.LocationDialogAccept);
                var deny = _localizationResourceManager.GetValue(TranslationKeys.LocationDialogDeny);
                
                // ConfirmAsync returns true for the accept button. Only then are the device
                // location settings opened.
                var isAccepted = await _dialogsService.ConfirmAsync(title, message, accept, deny);
                if (isAccepted)
                {
                    _deviceSettingsManager.OpenLocationSettings();
                }
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
        }
    }
}
