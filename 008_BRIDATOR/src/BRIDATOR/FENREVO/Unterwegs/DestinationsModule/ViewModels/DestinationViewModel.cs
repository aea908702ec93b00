/*
 * Drives the destination region of the main page. On navigation it shows cached destinations,
 * resolves the current location and address, and then loads the fresh destination list. Selecting
 * a destination starts a traffic lookup from the current location to that destination, first from
 * the trip cache and then live through the trip manager, and fills the traffic box fields. New and
 * edited destinations come back through a callback handed to the DestinationDetails page; they are
 * persisted, merged into Destinations and announced with a MainPageRefreshEvent. LocationModel,
 * set by the location step, is the shared state both trip lookups need, and a semaphore with a
 * replaceable cancellation source keeps live lookups one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Regions.Navigation;
using PropertyChanged;
using PermissionStatus = Xamarin.Essentials.PermissionStatus;

namespace BRIDATOR.FENREVO.Unterwegs.DestinationsModule.ViewModels
{
    /// <summary>
    /// Backend logic for viewmodel of Destination
    /// </summary>
    public class DestinationViewModel : BRIDATOR.FENREVO.Unterwegs.Common.Implementations.RegionModelBase
    {
        /// <summary>
        /// Manage trip information
        /// </summary>
        private readonly IDestinationManager _destinationManager;

        /// <summary>
        /// Turns translation keys into the display texts for the location labels and warnings.
        /// </summary>
        private readonly Xamarin.CommunityToolkit.Helpers.LocalizationResourceManager _localizationResourceManager;

        /// <summary>
        /// Supplies the current location and its address in InitializeDataAsync.
        /// </summary>
        private readonly ILocationService _locationService;

        /// <summary>Navigation service Proxy</summary>
        private readonly INavigationService _navigationService;

        /// <summary>
        /// Embedded-resource path of the sign icon shown when a trip has several traffic events, or
        /// one event whose message has no icon.
        /// </summary>
        private readonly string _notificationDefaultIcon = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.TrafficSigns.SignOthers.svg";

        /// <summary>
        /// The location permission status read here only chooses which warning text appears; the
        /// location is requested whatever the status is.
        /// </summary>
        private readonly Xamarin.Essentials.Interfaces.IPermissions _permissions;

        /// <summary>
        /// Asked whether an edited destination is used in any route before the edit callback saves
        /// it.
        /// </summary>
        private readonly IRouteManager _routeManager;

        /// <summary>
        /// Wraps OpenDetails for the traffic box link command of this instance.
        /// </summary>
        private readonly SingleExecutionGuard _singleExecutionGuard;

        /// <summary>
        /// Source of trips, both cached and live, between the current location and the selected
        /// destination.
        /// </summary>
        private readonly ITripManager _tripManager;

        /// <summary>
        /// Replaced by ResetCancellationTokenSource; the token of the current instance goes to the
        /// live trip request.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// First trip returned by the most recent live lookup, or null when that lookup returned
        /// none.
        /// </summary>
        private TripModel _currentTrip;

        /// <summary>
        /// Initial count of 1, so UpdateTripInformationAsync runs its body for one selection at a
        /// time.
        /// </summary>
        private SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        /// <summary>
        /// Initializes a new instance of the <see cref="DestinationViewModel"/> class.
        /// </summary>
        public DestinationViewModel(
            ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            ILocationService locationService,
            Xamarin.CommunityToolkit.Helpers.LocalizationResourceManager localizationResourceManager,
            ITripManager tripManager,
            IDestinationManager destinationManager,
            Xamarin.Essentials.Interfaces.IPermissions permissions,
            IRouteManager routeManager)
            : base(log, navigationService, matomoAnalytics, eventAggregator)
        {
            this._locationService = locationService;
            this._localizationResourceManager = localizationResourceManager;
            this._tripManager = tripManager;
            this._destinationManager = destinationManager;
            this._permissions = permissions;
            // The same proxy also reaches the base class, whose NavigationService the commands
            // use; this field is used by OpenDetails.
            this._navigationService = navigationService;
            this._routeManager = routeManager;

            this._singleExecutionGuard = new SingleExecutionGuard();

            this.TestCommand = new DelegateCommand(
                async () =>
                {
                    // Outside development mode the test command does nothing.
                    if (this.IsDevelopmentModeActive)
                    {
                        await this.NavigationService.NavigateAsync("DevelopmentMain");
                    }
                });

            // The route argument is ignored. OpenDetails builds its own route, and any exception
            // from it is logged here because the async lambda has no caller to observe it.
            this.TrafficInformationBoxLinkCommand = new DelegateCommand<RouteModel>(async route =>
            {
                try
                {
                    await this._singleExecutionGuard.RunActionAsync(this.OpenDetails);
                }
                catch (Exception e)
                {
                    this._log.Error(e.Message, e);
                }
            });

            this.EditLocationCommand = new DelegateCommand(async () =>
            {
                this._log.Info("Navigate from here to location page");

                await this.NavigationService.NavigateAsync("Location");
            });
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use Accessibility due to accessibility setting
        /// </summary>
        public bool AccessibilityFlag { set; get; }

        /// <summary>
        /// Gets or sets the text introducing the current address
        /// </summary>
        public string AddressIntroText { set; get; }

        /// <summary>
        /// Gets or sets the current address.
        /// </summary>
        /// <value>The current address.</value>
        public string CurrentAddress { set; get; }

        /// <summary>Gets or sets recent destinations list from db</summary>
        public List<DestinationModel> Destinations { set; get; }

        /// <summary>
        /// Gets the edit destination command.
        /// </summary>
        public System.Windows.Input.ICommand EditDestinationCommand
        {
            // Each read of this property builds a new command instance.
            get
            {
                return new DelegateCommand(async () =>
                {
                    this._log.Info("Navigate from here to Destination edit page/region/functionality...");
                    // Runs on a thread-pool task once the details page calls back with the edited
                    // destination.
                    Action<DestinationModel> callback = async (destinationModel) => await Task.Run(async () =>
                               {
                                  // The route check is stored on the model before the save
                                  // decision, so the flag travels with the destination.
                                  destinationModel.IsUsedInRoute = await this._routeManager.IsDestinationUsedInRoutes(destinationModel);

                                  // Skips the save and list update only when the destination is
                                  // both used in a route and flagged removed. Every other
                                  // combination, for example removed but unused, goes on to
                                  // HandleNewDestinationAsync.
                                  if (!(destinationModel.IsUsedInRoute &&
                                       destinationModel.IsRemoved))
                                  {
                                      await this.HandleNewDestinationAsync(destinationModel);
                                  }
                               });

                    // The details page gets CopyObject of the current selection plus the callback;
                    // the listed instance is changed only through the callback.
                    var destinationParam = new NavigationParameters
                    {
                        { "DestinationModel", this.SelectedDestination.CopyObject() },
                        { "RegionCallback", callback },
                    };
                    await this.NavigationService.NavigateAsync("DestinationDetails", destinationParam);
                });
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current address is visible
        /// </summary>
        public bool IsAddressVisible => !string.IsNullOrWhiteSpace(this.CurrentAddress);

        /// <summary>
        /// Gets or sets a value indicating whether this instance is data initialized.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is data initialized; otherwise, <c>false</c>.
        /// </value>
        public bool IsDataInitialized { set; get; }

        /// <summary>
        /// Gets or sets a value which indicates if the Developmet mode is active
        /// </summary>
        public bool IsDevelopmentModeActive { set; get; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is information text visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is information text visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsInfoTextVisible { set; get; }

        /// <summary>
        /// True only after loading has finished with no address and no route lookup running. During
        /// OnNavigatedTo, IsDataInitialized is false, which keeps it false while the location is
        /// still being fetched.
        /// </summary>
        public bool IsLocationNotFound => !this.IsAddressVisible && !this.IsRouteLoading && this.IsDataInitialized;

        /// <summary>
        /// Gets or sets the flag is Route Loading.
        /// </summary>
        public bool IsRouteLoading { set; get; }

        /// <summary>Gets or sets the text containing the Location Warning Info</summary>
        public string LocationAddressWarningInfoText { set; get; }

        /// <summary>
        /// Gets the new destination command.
        /// </summary>
        public System.Windows.Input.ICommand NewDestinationCommand
        {
            // Unlike the edit command, no DestinationModel is passed, so the details page starts
            // empty and returns its result through the same HandleNewDestinationAsync path.
            get
            {
                return new DelegateCommand(async () =>
                {
                    var destinationParam = new NavigationParameters
                    {
                        { "RegionCallback", new Action<DestinationModel>(async destinationModel => await Task.Run(async () =>
                        {
                            await this.HandleNewDestinationAsync(destinationModel);
                        })) }
                    };
                    await this.NavigationService.NavigateAsync("DestinationDetails", destinationParam);
                });
            }
        }

        /// <summary>Gets or sets the normal time without any traffic</summary>
        public int NormalTime { set; get; }

        /// <summary>Gets or Sets the selected destination</summary>
        public DestinationModel SelectedDestination { set; get; }

        /// <summary>
        /// Gets a value indicating whether [show destination hint].
        /// </summary>
        /// <value><c>true</c> if [show destination hint]; otherwise, <c>false</c>.</value>
        public bool ShowDestinationHint => !this.TrafficInformationBoxIsVisible && this.IsAddressVisible && !this.IsRouteLoading;

        /// <summary>Gets or sets the test command</summary>
        public DelegateCommand TestCommand { get; set; }

        /// <summary>Gets or sets the traffic delay</summary>
        public int TrafficDelay { set; get; }

        /// <summary>Gets or sets traffic event sign</summary>
        public Xamarin.Forms.Style TrafficEventSign { set; get; }

        /// <summary>
        /// Gets or sets a value indicating whether the traffic information box is visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the traffic information box is visible; otherwise, <c>false</c>.
        /// </value>
        public bool TrafficInformationBoxIsVisible { set; get; }

        /// <summary>
        /// Gets or sets the traffic information box link command. It is executed when navigating to route information page.
        /// </summary>
        public System.Windows.Input.ICommand TrafficInformationBoxLinkCommand { set; get; }

        /// <summary>
        /// Traffic message main icon
        /// </summary>
        public string TrafficMessageMainIcon { set; get; }

        /// <summary>Gets or sets the traffic notification count</summary>
        public int TrafficNotificationCount { set; get; }

        /// <summary>
        /// Set by InitializeDataAsync when an address was found and cleared at the start of each
        /// location load. While it is null, both trip lookups are skipped.
        /// </summary>
        private LocationModel LocationModel { get; set; }

        /// <inheritdoc />
        public override async void OnNavigatedTo(INavigationContext navigationContext)
        {
            try
            {
                await this.StartLoadingActivityIndicator();
                // Reset first so IsLocationNotFound cannot show a stale result while the new load
                // runs.
                this.IsDataInitialized = false;

                base.OnNavigatedTo(navigationContext);

                // Cached destinations come first so the list appears before the slower location
                // and fresh destination loads; this step also cancels any live trip request from
                // an earlier visit.
                await this.SetFlagsAndLoadDataFromCache();
                // The location is resolved before the fresh destinations load; both run
                // sequentially off the calling thread.
                await Task.Run(this.InitializeDataAsync);
                await Task.Run(this.InitializeDestinationsAsync);
            }
            catch (Exception e)
            {
                this._log.Error(e.Message, e);
            }
            finally
            {
                // Set in finally so the page leaves its loading state even when a step threw.
                this.IsDataInitialized = true;
                this.StopLoadingActivityIndicator();
            }
        }

        /// <inheritdoc />
        public override async void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            // Only a change of SelectedDestination triggers a traffic refresh; every other
            // property just runs the base handling.
            if (propertyName != "SelectedDestination")
            {
                return;
            }

            // Refresh route corresponding information
            this.ResetTrafficInformation();
            // While true, ShowDestinationHint and IsLocationNotFound are both false.
            this.IsRouteLoading = true;

            // A null selection stands for the new-destination entry, so there is no route to look
            // up.
            if (this.SelectedDestination == null)
            {
                this._log.Debug("The New Destination has been selected");
                this.TrafficInformationBoxIsVisible = false;
            }
            else
            {
                try
                {
                    this._log.Debug("The destination with Id={0} has been selected", this.SelectedDestination.Id);
                    // The cached trip fills the box quickly, and the live lookup then overwrites
                    // it when it returns a trip.
                    await this.UpdateTripInformationFromCacheAsync();
                    await this.UpdateTripInformationAsync();
                }
                catch (Exception e)
                {
                    this._log.Error(e.Message, e);
                }
            }

            // Cleared even after an error, so the hint and not-found states can show again.
            this.IsRouteLoading = false;
        }

        private async Task<RouteModel> GetRouteModelAsync()
        {
            // The route runs from the current location to the selected destination, the trip the
            // traffic box shows. The RouteModel passed to the command is not used.
            var routeModel = RouteModel.Create();
            routeModel.DestinationFrom = await this._destinationManager.GetCurrentLocationAsync();
            routeModel.DestinationTo = this.SelectedDestination;
            // Car matches the travel type both trip lookups use, so the details page shows the
            // same route as the box.
            routeModel.TravelType = TravelType.Car;
            return routeModel;
        }

        private async Task HandleNewDestinationAsync(DestinationModel destination)
        {
            // A details page closed without a result passes null, which changes nothing.
            if (destination == null)
            {
                return;
            }

            // The destination is persisted before the in-memory list changes, so a failing save or
            // remove leaves the list untouched and the exception goes back to the callback task.
            if (destination.IsRemoved)
            {
                await this._destinationManager.RemoveDestinationAsync(destination);
            }
            else
            {
                await this._destinationManager.SaveDestinationAsync(destination, true);
            }

            // With no list loaded yet, a removal has nothing to update, and a new or edited
            // destination becomes the first entry.
            if (this.Destinations == null)
            {
                if (!destination.IsRemoved)
                {
                    await Xamarin.Forms.Device.InvokeOnMainThreadAsync(() =>
                    {
                        // Returning the assignment makes the lambda fit the Func overload; the
                        // returned value is not used.
                        return this.Destinations = new List<DestinationModel>
                        {
                            destination.CopyObject(),
                        };
                    });
                }
            }
            else
            {
                // Entries with a null Id never match, so a destination is matched only by a
                // non-null Id equal to its own.
                DestinationModel existingDestination
                    = this.Destinations.FirstOrDefault(d => d.Id != null && d.Id.Equals(destination.Id));

                if (existingDestination == null)
                {
                    await Xamarin.Forms.Device.InvokeOnMainThreadAsync(() =>
                    {
                        this.Destinations.Add(destination.CopyObject());
                    });

                    // Analytics counts each newly added destination.
                    this._matomoAnalytics.TrackEvent(MatomoCategory.MainPage, MatomoAction.ShowRoute, "Destination");
                }
                else if (destination.IsRemoved)
                {
                    await Xamarin.Forms.Device.InvokeOnMainThreadAsync(() =>
                    {
                        this.Destinations.Remove(existingDestination);
                        // Clearing the selection runs the null branch of OnPropertyChanged, which
                        // hides the traffic box for the deleted destination.
                        this.SelectedDestination = null;
                    });

                    this._matomoAnalytics.TrackEvent(MatomoCategory.MainPage, MatomoAction.ItemRemoved, "Destination");
                }
                else
                {
                    // An edited destination replaces the old entry, so the bar shows its new name
                    // and icon.
                    await Xamarin.Forms.Device.InvokeOnMainThreadAsync(() =>
                    {
                        this.Destinations[this.Destinations.IndexOf(existingDestination)] = destination.CopyObject();
                    });
                }

                // List<T> raises no change notification for Add, Remove or index set, so a new
                // list is assigned to make bound views refresh.
                await Xamarin.Forms.Device.InvokeOnMainThreadAsync(() =>
                {
                    return this.Destinations = new List<DestinationModel>(this.Destinations);
                });
            }

            // Published with a null payload after every handled destination, whichever branch ran.
            this._eventAggregator.GetEvent<MainPageRefreshEvent>()
                .Publish(null);
        }

        private async Task InitializeDataAsync()
        {
            try
            {
                // Checked up front; the result only picks the warning text when no address is
                // found.
                var currentLocationPermission = await this._permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.LocationWhenInUse>();
                var infoText = this._localizationResourceManager.GetValue(TranslationKeys.LoadingLocation);

                // The loading text is shown and the old address and LocationModel are cleared
                // first, so a stale location cannot feed trip lookups during the reload.
                await Xamarin.Forms.Device.InvokeOnMainThreadAsync(() =>
                {
                    this.LocationAddressWarningInfoText = infoText;
                    this.IsInfoTextVisible = true;
                    this.CurrentAddress = null;
                    this.LocationModel = null;
                });

                var locationServiceResult = await this._locationService.GetCurrentLocationAsync(false, true);

                // Only a result with an address sets LocationModel; otherwise trip lookups stay
                // disabled.
                if (locationServiceResult.IsValidWithAddress)
                {
                    // The label tells whether the address comes from the location set in settings
                    // or from the device position.
                    var addressIntroText = this._localizationResourceManager.GetValue(
                            locationServiceResult.Location.IsFromSettings
                            ? TranslationKeys.YourCurrentDefinedLocationLabel
                            : TranslationKeys.YourCurrentLocationLabel);

                    await Xamarin.Forms.Device.InvokeOnMainThreadAsync(() =>
                    {
                        this.CurrentAddress = locationServiceResult.Location.Address;
                        this.AddressIntroText = addressIntroText;
                        this.LocationModel = locationServiceResult.Location;
                        this.IsInfoTextVisible = false;
                    });
                }
                else
                {
                    // With permission granted, the address simply could not be resolved; without
                    // it, the text says no location is shared or defined. IsInfoTextVisible stays
                    // true in both cases.
                    var warningInfoText = this._localizationResourceManager.GetValue(
                            currentLocationPermission == PermissionStatus.Granted
                            ? nameof(TranslationKeys.LocationAddressWarningInfoText)
                            : nameof(TranslationKeys.NoLocationSharedOrDefinedLabel));

                    await Xamarin.Forms.Device.InvokeOnMainThreadAsync(() =>
                    {
                        this.LocationAddressWarningInfoText = warningInfoText;
                    });
                }
            }
            catch (Exception e)
            {
                // An exception leaves the loading text visible, with CurrentAddress and
                // LocationModel still cleared.
                this._log.Error("Could not load current location", e);
            }
        }

        private async Task InitializeDestinationsAsync()
        {
            // The fresh list replaces Destinations as a whole, dropping whatever the cache step
            // showed.
            var destinations = await this._destinationManager.GetDestinationsAsync();

            var destinationList = destinations.ToList();

            this._log.Debug("Number of destinations after synchronisation: {0}", destinationList.Count);

            // The property is assigned on the main thread because views are bound to it.
            await Xamarin.Forms.Device.InvokeOnMainThreadAsync(() => this.Destinations
                = new List<DestinationModel>(destinationList ?? Enumerable.Empty<DestinationModel>()));
        }

        private async Task InitializeDestinationsFromCacheAsync()
        {
            // A list already on screen, for example when navigating back, is kept until the fresh
            // load replaces it, so the cache read is skipped.
            if (this.Destinations?.Any() == true)
            {
                return;
            }

            var destinations = await this._destinationManager.GetDestinationsFromCacheAsync();

            var destinationList = destinations.ToList();

            this._log.Debug("Number of destinations from cache: {0}", destinationList.Count);

            await Xamarin.Forms.Device.InvokeOnMainThreadAsync(() => this.Destinations
                = new List<DestinationModel>(destinationList ?? Enumerable.Empty<DestinationModel>()));
        }

        private async Task OpenDetails()
        {
            // Navigation runs on the main thread; the route is built inside, so the current
            // location is read when the link is tapped.
            await Xamarin.Forms.Device.InvokeOnMainThreadAsync(async () =>
            {
                // SavedRouteDetailsMode false opens the details for this ad-hoc route from
                // location to selection.
                await this._navigationService.NavigateAsync("RouteInformationDetails", new NavigationParameters
                {
                    { "RouteModel", await this.GetRouteModelAsync() },
                    { "SavedRouteDetailsMode", false },
                });
            });
        }

        private void ResetCancellationTokenSource()
        {
            // Cancelled before disposal so any request holding the old token sees cancellation;
            // the new source serves the next request.
            this._cancellationTokenSource.Cancel();
            this._cancellationTokenSource.Dispose();
            this._cancellationTokenSource = new CancellationTokenSource();
        }

        private void ResetTrafficInformation()
        {
            this.TrafficInformationBoxIsVisible = false;
            // Minus one marks each value as not yet known for the newly selected destination.
            this.TrafficDelay = -1;
            this.NormalTime = -1;
            this.TrafficNotificationCount = -1;
        }

        private async Task SetFlagsAndLoadDataFromCache()
        {
            // _settings comes from the base class; both flags are read on each navigation, so
            // changed settings show on the next visit.
            this.AccessibilityFlag = this._settings.Onboarding().UseAccessibilityButtons;
            this.IsDevelopmentModeActive = this._settings.Global().DevelopmenMode;

            // Cancels a live trip request still running from a previous selection or visit.
            this.ResetCancellationTokenSource();
            await Task.Run(this.InitializeDestinationsFromCacheAsync);
        }

        private async Task UpdateTripInformationAsync()
        {
            try
            {
                // Cancelling the previous token before waiting on the semaphore makes an earlier,
                // still-running trip request end with OperationCanceledException. It then releases
                // the semaphore sooner, so the newest selection gets bridator turn.
                this.ResetCancellationTokenSource();
                await this._semaphore.WaitAsync();

                // Without a resolved location there is no start point, so only a warning is logged
                // and the box stays hidden.
                if (this.LocationModel != null)
                {
                    await this.StartLoadingActivityIndicator();
                    // The start point is a destination built only from the coordinates of the
                    // current location.
                    var currentDestination = new DestinationModel
                    {
                        LocationCoordinates = this.LocationModel.GetCoordinates(),
                    };

                    var trips = await Task.Run(async () => await this._tripManager.GetTripAsync(
                        currentDestination,
                        this.SelectedDestination,
                        TravelType.Car,
                        false,
                        this._cancellationTokenSource.Token));

                    // Only the first returned trip is shown; a null or empty result leaves the box
                    // hidden with the -1 values.
                    this._currentTrip = trips?.FirstOrDefault();

                    if (this._currentTrip != null)
                    {
                        // Durations are whole minutes from the Hours and Minutes parts; for
                        // example, 1:25:40 gives 60 + 25 = 85, and the seconds are dropped.
                        this.TrafficDelay = (this._currentTrip.ExpectedDelay.Hours * 60) + this._currentTrip.ExpectedDelay.Minutes;
                        this.NormalTime = (this._currentTrip.TravelTime.Hours * 60) + this._currentTrip.TravelTime.Minutes;
                        this.TrafficNotificationCount = this._currentTrip.NumberOfEvents;

                        // One event shows its own message icon, falling back to the default icon;
                        // several events show the default icon; zero events leave the icon
                        // unchanged.
                        if (this._currentTrip.NumberOfEvents == 1)
                        {
                            this.TrafficMessageMainIcon = this._currentTrip.TrafficMessages?.FirstOrDefault()?.Icon ?? this._notificationDefaultIcon;
                        }
                        else if (this._currentTrip.NumberOfEvents > 1)
                        {
                            this.TrafficMessageMainIcon = this._notificationDefaultIcon;
                        }

                        // Setting this here lets the hint logic update as soon as the box has
                        // data, before OnPropertyChanged clears it too.
                        this.IsRouteLoading = false;
                        this.TrafficInformationBoxIsVisible = true;
                    }
                }
                else
                {
                    this._log.Warn("Cannot get trip information because the current location has null reference.");
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation comes from a newer selection or navigation resetting the token and
                // is expected, so it is logged at debug level only.
                this._log.Debug("Operation canceled by the user");
            }
            catch (Exception e)
            {
                this._log.Error(e.Message, e);
            }
            finally
            {
                // Released in finally so a failed or cancelled request cannot block later
                // selections.
                this.StopLoadingActivityIndicator();
                this._semaphore.Release();
            }
        }

        private async Task UpdateTripInformationFromCacheAsync()
        {
            try
            {
                // Needs both a start location and a target; a null selection is the
                // new-destination entry.
                if (this.LocationModel == null || this.SelectedDestination == null)
                {
                    return;
                }

                await this.StartLoadingActivityIndicator();

                var currentDestination = new DestinationModel
                {
                    LocationCoordinates = this.LocationModel.GetCoordinates(),
                };

                // The cache read is synchronous, so it is moved off the calling thread. It runs
                // without the semaphore or a cancellation token.
                var trip = await Task.Run(() => this._tripManager.GetTripFromCache(
                    currentDestination,
                    this.SelectedDestination,
                    TravelType.Car));

                // On a cache miss, the fields keep their -1 reset values and the box stays hidden
                // until the live lookup finishes.
                if (trip != null)
                {
                    this.TrafficDelay = (trip.ExpectedDelay.Hours * 60) + trip.ExpectedDelay.Minutes;
                    this.NormalTime = (trip.TravelTime.Hours * 60) + trip.TravelTime.Minutes;
                    this.TrafficNotificationCount = trip.NumberOfEvents;
                    // The cached trip already carries a single icon, so no choice based on the
                    // event count is needed here.
                    this.TrafficMessageMainIcon = trip.TrafficMessageIcon;
                    this.IsRouteLoading = false;
                    this.TrafficInformationBoxIsVisible = true;
                }
            }
            catch (Exception e)
            {
                this._log.Error(e.Message, e);
            }
            finally
            {
                this.StopLoadingActivityIndicator();
            }
        }
    }
}
