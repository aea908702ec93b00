/*
 * A Prism view model for the notifications step of route setup. On navigation it takes a route, a
 * trip and an optional original route from the parameters, then loads the route's push definitions
 * into RouteModel.Notifications. Add, edit and delete work on that list through a bottom-sheet
 * draft held in NotificationDetails, and deletes can be undone. After each change,
 * RefreshNotificationState copies the list into the bound Notifications property so the dependent
 * texts and styles update. Saving stamps trip data onto the route, deletes old definitions if an
 * endpoint changed, stores the route, returns to the root page and shows a snackbar.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.PushNotificaitons;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Xamarin.CommunityToolkit.Helpers;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Device = Xamarin.Forms.Device;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.ViewModels
{
    [Description("Route configuraiton: notifications")]
    public class RouteNotificationConfigurationPageViewModel : ViewModelBase
    {
        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly IPushNotificationsManager _pushNotificationsManager;
        private readonly IRouteManager _routeManager;
        private readonly IDialogsService _dialogsService;
        private readonly IDeviceSettingsManager _deviceSettingsManager;

        /// <summary>
        /// Index and model of the most recent delete, read by the undo action of the delete
        /// snackbar. Each delete overwrites it and a completed undo clears it.
        /// </summary>
        private Tuple<int, RouteNotificationModel> _lastDeletedNotification;
        /// <summary>
        /// Route as it was before editing, taken from the "OriginalRoute" parameter. Null means a
        /// new route, which selects the return-route snackbar after saving and skips
        /// DeleteNotificationsIfRouteDestinationsAreEdited.
        /// </summary>
        private RouteModel _originalRouteModel;
        /// <summary>
        /// Trip from the "TripModel" parameter. SaveRouteAsync reads its road sections, coordinates
        /// and link ids, so the trip must be present before saving.
        /// </summary>
        private TripModel _selectedTrip;
        /// <summary>
        /// Starts true and is false from the start of SaveRouteAsync until a failed save re-enables
        /// it.
        /// </summary>
        private bool _isSaveButtonEnabled = true;

        public RouteNotificationConfigurationPageViewModel(ILoggerProxy log, 
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics, 
            IEventAggregator eventAggregator,
            IThemeService themeService,
            IAccessibilityService accessibilityService,
            ISettings settings,
            IRouteManager routeManager,
            IPushNotificationsManager pushNotificationsManager,
            IDialogsService dialogsService,
            IDeviceSettingsManager deviceSettingsManager,
            LocalizationResourceManager localizationResourceManager) : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService, settings)
        {
            _routeManager = routeManager;
            _pushNotificationsManager = pushNotificationsManager;
            _localizationResourceManager = localizationResourceManager;
            _dialogsService = dialogsService;
            _deviceSettingsManager = deviceSettingsManager;

            // Leaves for the root page without storing anything. Changes made to RouteModel on
            // this page are not persisted.
            CancelCommand = new DelegateCommand(async () =>
            {
                await NavigationService.GoBackToRootAsync();
            });

            SaveCommand = new DelegateCommand(async () =>
            {
                try
                {
                    // Storing comes before navigation, so a failed save skips the navigation and
                    // the success snackbar and goes to the catch block.
                    await SaveRouteAsync();
                    
                    await NavigationService.GoBackToRootAsync();

                    // The success snackbar is chosen by whether an original route was passed, not
                    // by RouteId.
                    if(_originalRouteModel == null) //new route
                        await HandleSnackBarMessageForReturnRoute(RouteModel);
                    else
                        await PrepareAndPublishSnackbarEvent(_localizationResourceManager.GetValue(TranslationKeys.RouteUpdateSuccess));
                }
                catch (Exception e)
                {
                    // Any failure from saving or navigating ends up here; IsSaveButtonEnabled, set
                    // to false in SaveRouteAsync, is set back so the save can be tried again.
                    Device.BeginInvokeOnMainThread(() => IsSaveButtonEnabled = true);
                    // The error snackbar has no button text and no action.
                    this.HandleSnackBarMessage(_localizationResourceManager.GetValue(TranslationKeys.RouteStoringError), null, null, true);
                    _log.Error(e.Message, e);
                }
            });

            AddNotificationCommand = new DelegateCommand(async () =>
            {
                // When permission is missing, the settings dialog is shown and the add is
                // abandoned.
                var permissionStatus = await CheckNotificationPermissionStatusAsync();

                if (!permissionStatus) return;

                // Adding is refused only when exactly one notification already exists.
                if (RouteModel.Notifications.Count == 1)
                {
                    this.HandleSnackBarMessage(_localizationResourceManager.GetValue(TranslationKeys.OnlyOneNotificationCanBeAdded), null, null, true);
                    return;
                }

                // The endpoint coordinates are copied into the definition so the notification
                // carries its own from/to positions.
                var fromCoordinates = RouteModel.DestinationFrom.GetLocation();
                var toCoordinates = RouteModel.DestinationTo.GetLocation();

                // The draft covers the whole day, from 00:00 to EndOfDayTimeSpan, on every day of
                // the week. The kilometre values are null when an endpoint has no junction, and
                // the highway flag follows a junction-based route type. The draft joins the route
                // only when SaveNotificationCommand runs.
                var pushDefinition = new RouteNotificationModel
                {
                    TimeFrom = new TimeSpan(0, 0, 0),
                    TimeTo = RouteNotificationModel.EndOfDayTimeSpan,
                    Days = RouteDays.FullWeek,
                    DestinationFromLatitude = fromCoordinates.Latitude,
                    DestinationFromLongitude = fromCoordinates.Longitude,
                    DestinationToLatitude = toCoordinates.Latitude,
                    DestinationToLongitude = toCoordinates.Longitude,
                    KilometerFrom = RouteModel.DestinationFrom.Junction?.Km,
                    KilometerTo = RouteModel.DestinationTo.Junction?.Km,
                    IsHighwayNotification = RouteModel.Type == RouteType.JunctionBased,
                };

                // The sheet binds to NotificationDetails, so the draft is set before the sheet is
                // shown.
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    NotificationDetails = pushDefinition;
                    IsBottomSheetVisible = true;
                });
            });

            EditNotificationCommand = new DelegateCommand<RouteNotificationModel>(async (RouteNotificationModel model) =>
            {
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    // The sheet edits a copy, so the listed item stays unchanged until
                    // SaveNotificationCommand swaps the copy in. Closing the sheet discards the
                    // copy.
                    NotificationDetails = Common.Helpers.CommonHelper.CopyObject(model);
                    IsBottomSheetVisible = true;
                });
                await RefreshNotificationState();
            });

            DeleteNotificationCommand = new DelegateCommand<RouteNotificationModel>(async (RouteNotificationModel model) =>
            {
                if (RouteModel == null) return;

                // The position is remembered so undo puts the notification back in bridator old slot;
                // IndexOf yields -1 if the model is not in the list.
                var index = RouteModel.Notifications.IndexOf(model);

                _lastDeletedNotification = new Tuple<int, RouteNotificationModel>(index, model);

                // Only the working list changes here. Stored definitions are affected only when
                // the route is saved.
                RouteModel.Notifications.Remove(model);

                await RefreshNotificationState();

                var snackbarMessage = _localizationResourceManager.GetValue(TranslationKeys.RouteDeleted);
                var snackbarButtonText = _localizationResourceManager.GetValue(TranslationKeys.RevertChanges);

                // The snackbar's button runs the undo action, which re-inserts the remembered
                // model.
                this.HandleSnackBarMessage(snackbarMessage, snackbarButtonText, async () =>
                {
                    // Insert is called with the saved index; if the list has shrunk since the
                    // delete, this index can exceed bridator count.
                    RouteModel.Notifications.Insert(_lastDeletedNotification.Item1, _lastDeletedNotification.Item2);
                    // The restored item is pushed to the bound list before the undo record is
                    // cleared.
                    await RefreshNotificationState();
                    _lastDeletedNotification = null;
                }, true);

                // The bound list is refreshed again after the snackbar has been raised.
                await RefreshNotificationState();
            });

            SaveNotificationCommand = new DelegateCommand(async () =>
            {
                // The sheet is hidden before the draft is merged into the route.
                IsBottomSheetVisible = false;

                // The draft is matched by RouteNotificationId. For example, editing the copy of
                // the item at index 0 with id 5 gives index 0, which is replaced in place. A draft
                // whose id matches no item gives -1 and is appended.
                var index = RouteModel.Notifications.IndexOf(x => x.RouteNotificationId == NotificationDetails.RouteNotificationId);

                if (index > -1)
                {
                    RouteModel.Notifications[index] = NotificationDetails;
                }
                else
                {
                    RouteModel.Notifications.Add(NotificationDetails);
                }

                await RefreshNotificationState();
            });

            CloseRouteInformationCommand = new DelegateCommand(() =>
            {
                // The sheet is hidden and bridator draft dropped on the main thread, discarding unsaved
                // edits.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The sheet is hidden before the draft is cleared, so the sheet never shows a
                    // null draft while it is still visible.
                    IsBottomSheetVisible = false;
                    NotificationDetails = null;
                });
            });
        }

        /// <summary>
        /// Points to the top notification dependent on displaying.
        /// </summary>
        public RouteNotificationModel FirstNotification => Notifications?.FirstOrDefault();

        /// <summary>
        /// Describes the time span of the first notification of this route.
        /// </summary>
        public string FirstNotificationTimeSpanText =>
            HasNotification ? RouteNotificationModelHelper.GetTimeDescription(FirstNotification) : string.Empty;

        /// <summary>
        /// Describes the day span of the first notification of this route.
        /// </summary>
        public string FirstNotificationDaySpanText =>
            HasNotification ? RouteNotificationModelHelper.GetDaysDescription(FirstNotification) : string.Empty;
        
        /// <summary>
        /// SaveButtonStyle, CancelButtonStyle and SaveButtonText depend on this value, which is why
        /// the Notifications setter raises change notifications for all of them.
        /// </summary>
        public bool HasNotification => FirstNotification != null;

        private IEnumerable<RouteNotificationModel> _notifications;
        /// <summary>
        /// Bound list of notifications. RefreshNotificationState always assigns a new collection,
        /// so the reference comparison in the setter fails and every dependent property is raised
        /// on each refresh.
        /// </summary>
        public IEnumerable<RouteNotificationModel> Notifications
        {
            get => _notifications;
            set
            {
                if (Equals(Notifications, value))
                    return;

                _notifications = value;

                OnPropertyChanged(nameof(FirstNotification));
                OnPropertyChanged(nameof(HasNotification));
                OnPropertyChanged(nameof(FirstNotificationTimeSpanText));
                OnPropertyChanged(nameof(FirstNotificationDaySpanText));
                OnPropertyChanged(nameof(SaveButtonStyle));
                OnPropertyChanged(nameof(CancelButtonStyle));
                OnPropertyChanged(nameof(SaveButtonText));
                OnPropertyChanged(nameof(Notifications));
            }
        }

        private RouteNotificationModel _notificationDetails;
        /// <summary>
        /// Draft of the notification shown in the bottom sheet. It is a new model from add, a copy
        /// from edit, and null after the sheet is closed.
        /// </summary>
        public RouteNotificationModel NotificationDetails
        {
            get => _notificationDetails;
            set
            {
                if (Equals(_notificationDetails, value))
                    return;

                _notificationDetails = value;
                OnPropertyChanged();
            }
        }

        private RouteModel _routeModel;
        /// <summary>
        /// Working route. Its Notifications list is the source that every add, edit and delete
        /// mutates, and the setter also raises Title and IsRouteStoredInDb because both are derived
        /// from it.
        /// </summary>
        public RouteModel RouteModel
        {
            get => _routeModel;
            set
            {
                if (Equals(_routeModel, value))
                    return;

                _routeModel = value;

                OnPropertyChanged(nameof(IsRouteStoredInDb));
                OnPropertyChanged(nameof(Title));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The style is looked up in the app resources on each read. The save button uses the
        /// primary style when a notification exists and the tonal style otherwise.
        /// </summary>
        public Style SaveButtonStyle =>
            HasNotification
                ? (Style)CommonHelper.GetResource("StandardTelraraButtonOrangePrimary")
                : (Style)CommonHelper.GetResource("StandardTelraraButtonOrangeTonal");

        /// <summary>
        /// The cancel button switches between two text styles in the same way as the save button.
        /// </summary>
        public Style CancelButtonStyle =>
            HasNotification
                ? (Style)CommonHelper.GetResource("StandardTelraraButtonOrangeText")
                : (Style)CommonHelper.GetResource("StandardTelraraButtonAAOrangeText");

        /// <summary>
        /// A RouteId other than 0 counts as stored. When RouteModel is null, the null-conditional
        /// gives null, and null != 0 is true, so a missing route also reads as stored.
        /// </summary>
        private bool IsRouteStoredInDb => RouteModel?.RouteId != 0;

        private DelegateCommand _addNotificationCommand;
        public DelegateCommand AddNotificationCommand
        {
            get => _addNotificationCommand;
            set
            {
                if (Equals(_addNotificationCommand, value))
                    return;

                _addNotificationCommand = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand _cancelCommand;
        public DelegateCommand CancelCommand
        {
            get => _cancelCommand;
            set
            {
                if (Equals(_cancelCommand, value))
                    return;

                _cancelCommand = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand _closeRouteInformationCommand;
        public DelegateCommand CloseRouteInformationCommand
        {
            get => _closeRouteInformationCommand;
            set
            {
                if (Equals(_closeRouteInformationCommand, value))
                    return;

                _closeRouteInformationCommand = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand<RouteNotificationModel> _deleteNotificationCommand;
        public DelegateCommand<RouteNotificationModel> DeleteNotificationCommand
        {
            get => _deleteNotificationCommand;
            set
            {
                if (Equals(_deleteNotificationCommand, value))
                    return;

                _deleteNotificationCommand = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand<RouteNotificationModel> _editNotificationCommand;
        public DelegateCommand<RouteNotificationModel> EditNotificationCommand
        {
            get => _editNotificationCommand;
            set
            {
                if (Equals(_editNotificationCommand, value))
                    return;

                _editNotificationCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Change notification is raised only when the value actually changes.
        /// </summary>
        public bool IsSaveButtonEnabled
        {
            get { return _isSaveButtonEnabled; }
            set
            {
                if (_isSaveButtonEnabled != value)
                {
                    _isSaveButtonEnabled = value;
                    OnPropertyChanged();
                }
            }
        }

        private DelegateCommand _openNotificationSettingsCommnd;
        public DelegateCommand OpenNotificationSettingsCommnd
        {
            get => _openNotificationSettingsCommnd;
            set
            {
                if (Equals(_openNotificationSettingsCommnd, value))
                    return;

                _openNotificationSettingsCommnd = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand
        {
            get => _saveCommand;
            set
            {
                if (Equals(_saveCommand, value))
                    return;

                _saveCommand = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand _saveNotificationCommand;
        public DelegateCommand SaveNotificationCommand
        {
            get => _saveNotificationCommand;
            set
            {
                if (Equals(_saveNotificationCommand, value))
                    return;

                _saveNotificationCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// With no notification the button states that the route will be saved without push
        /// notifications.
        /// </summary>
        public string SaveButtonText => HasNotification
            ? _localizationResourceManager.GetValue(TranslationKeys.SaveRoute)
            : _localizationResourceManager.GetValue(TranslationKeys.SaveWithoutPushNotification);

        /// <summary>
        /// The title is "edit" when the route already has an id and "add" when its RouteId is 0.
        /// </summary>
        public string Title => IsRouteStoredInDb
            ? _localizationResourceManager.GetValue(TranslationKeys.EditRoute)
            : _localizationResourceManager.GetValue(TranslationKeys.AddRoute);

        /// <summary>
        /// The route is loaded first, then bridator push definitions, then the bound list refreshed;
        /// each step reads RouteModel set by the one before it.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            // OnNavigatedTo is async void, so errors are only logged here and never reach the
            // caller.
            try
            {
                base.OnNavigatedTo(parameters);

                await Device.InvokeOnMainThreadAsync(() =>
                {
                    // RouteModel is set on the main thread because bridator setter raises Title and
                    // IsRouteStoredInDb changes for the UI.
                    RouteModel = parameters?.GetValue<RouteModel>("RouteModel");
                });

                // The trip and the original route are stored in fields for later use by saving and
                // by the snackbar choice.
                _selectedTrip = parameters?.GetValue<TripModel>("TripModel");
                _originalRouteModel = parameters?.GetValue<RouteModel>("OriginalRoute");

                // Loading must finish before the refresh, because the refresh copies
                // RouteModel.Notifications, which the load replaces.
                await LoadPushNotificationsAsync();

                await RefreshNotificationState();
            }
            catch (Exception e)
            {
                _log.Error("Error during navigation to second step of route configuration. ", e);
            }
        }

        /// <summary>
        /// Deletes the stored push definitions of the original route when the Id of either endpoint
        /// has changed. For example, a route edited from A→B to A→C differs in DestinationTo.Id, so
        /// the definitions are deleted. The method does nothing for a new route or an original
        /// route without both endpoints.
        /// </summary>
        private async Task DeleteNotificationsIfRouteDestinationsAreEdited()
        {
            if (_originalRouteModel?.DestinationFrom == null || _originalRouteModel?.DestinationTo == null)
                return;

            if (RouteModel.DestinationFrom.Id != _originalRouteModel.DestinationFrom.Id || RouteModel.DestinationTo.Id != _originalRouteModel.DestinationTo.Id)
            {
                await _pushNotificationsManager.DeletePushDefinitionsAsync(_originalRouteModel);
            }
        }

        /// <summary>
        /// Returns the trip's original link ids, or null when no trip was passed.
        /// </summary>
        private List<string> GetRouteGipLinkIds()
        {
            return _selectedTrip?.OriginalRouteGipLinkIds;
        }

        /// <summary>
        /// Shows the saved-route snackbar. For a car route, the snackbar also gets a button that
        /// creates the reverse route; other route types get the message alone. A null route is
        /// logged and no snackbar is published.
        /// </summary>
        private async Task HandleSnackBarMessageForReturnRoute(RouteModel routeModel)
        {
            if (routeModel == null)
            {
                _log.Error("Route Model was null when trying to create Snackbar");
                return;
            }

            string snackbarButtonText = null;
            Action snackbarButtonAction = null;

            if (routeModel.Type == RouteType.Car)
            {
                snackbarButtonText = _localizationResourceManager.GetValue(TranslationKeys.RouteSavedSnackbarLinkText);
                snackbarButtonAction = async () =>
                {
                    try
                    {
                        var from = routeModel.DestinationFrom;
                        var to = routeModel.DestinationTo;

                        // The copy is reversed so the route that was just saved stays unchanged.
                        // Its from and to endpoints are swapped.
                        var route = CommonHelper.CopyObject(routeModel);
                        route.DestinationTo = from;
                        route.DestinationFrom = to;

                        // A RouteId of 0 and a fresh external id make the reverse route a separate
                        // new route when it is saved.
                        route.RouteId = 0;
                        route.ExternalId = RouteModel.GenerateExternalId();

                        // Each notification swaps its from/to latitude, longitude and kilometre
                        // values to match the reversed direction. Its id is reset to the default
                        // so it is treated as a new definition.
                        foreach (var notification in route.Notifications)
                        {
                            (notification.DestinationFromLatitude, notification.DestinationToLatitude) = (notification.DestinationToLatitude, notification.DestinationFromLatitude);
                            (notification.DestinationFromLongitude, notification.DestinationToLongitude) = (notification.DestinationToLongitude, notification.DestinationFromLongitude);
                            (notification.KilometerFrom, notification.KilometerTo) = (notification.KilometerTo, notification.KilometerFrom);
                            notification.RouteNotificationId = default;
                        }

                        // The same analytics event as a normal save is tracked for the reverse
                        // route.
                        _matomoAnalytics.TrackEvent(MatomoCategory.Route, MatomoAction.ItemCreated,
                            $"Route, Travel Type: {route.TravelType}, Activated Push-Notifications: {route.Notifications.Any()}");
                        await _routeManager.SaveRouteAsync(route);
                    }
                    catch (Exception e)
                    {
                        // Failures in the reverse-route action are reported with the same error
                        // snackbar used by the main save.
                        this.HandleSnackBarMessage(_localizationResourceManager.GetValue(TranslationKeys.RouteStoringError), null, null, true);
                        _log.Error(e.Message, e);
                    }
                };
            }

            await PrepareAndPublishSnackbarEvent(_localizationResourceManager.GetValue(TranslationKeys.RouteSavedSnackbarMessage), snackbarButtonText, snackbarButtonAction);
        }

        /// <summary>
        /// Replaces RouteModel.Notifications with the definitions held by the push manager. A null
        /// result becomes an empty list, so later calls to Count, Any, IndexOf and Add are safe.
        /// Errors propagate to OnNavigatedTo, and the activity indicator is stopped in any case.
        /// </summary>
        private async Task LoadPushNotificationsAsync()
        {
            try
            {
                await StartActivityIndicator();

                var pushDefinitions = await _pushNotificationsManager.GetPushDefinitionsAsync(RouteModel);
                RouteModel.Notifications = pushDefinitions?.ToList() ?? new List<RouteNotificationModel>();
            }
            catch
            {
                throw;
            }
            finally
            {
                StopActivityIndicator();
            }
        }
        
        /// <summary>
        /// Builds a new ObservableCollection snapshot of RouteModel.Notifications on the main
        /// thread. Later changes to the route's list show up only at the next refresh.
        /// </summary>
        private async Task RefreshNotificationState()
        {
            await Xamarin.Forms.Device.InvokeOnMainThreadAsync(() =>
            {
                Notifications = new ObservableCollection<RouteNotificationModel>(RouteModel.Notifications);
            });
        }

        /// <summary>
        /// Stamps trip data onto the route, removes outdated push definitions and stores the route.
        /// Any exception propagates to SaveCommand, which re-enables the button.
        /// </summary>
        private async Task SaveRouteAsync()
        {
            await Xamarin.Forms.Device.InvokeOnMainThreadAsync(() =>
            {
                // The button is disabled on the main thread before the first await that can fail,
                // which blocks repeated taps during the save.
                IsSaveButtonEnabled = false;
            });

            _matomoAnalytics.TrackEvent(MatomoCategory.Route, MatomoAction.ItemCreated, $"Route, Travel Type: {RouteModel.TravelType}, Activated Push-Notifications: {RouteModel.Notifications.Any()}");

            // Every notification receives the same link-id list from the trip, or null when no
            // trip was passed.
            RouteModel.Notifications.ForEach(notification => notification.RouteGipLinkIds = GetRouteGipLinkIds());

            // New lists are built from the trip data, so the route does not share list instances
            // with the trip.
            RouteModel.RoadSections = _selectedTrip.RoadSections.ToList();
            RouteModel.OriginalCoordinates = new List<LocationCoordinates>(_selectedTrip.OriginalCoordinates);

            // Old definitions are removed before the route is stored, so the new endpoints are
            // saved after the deletion has finished.
            await DeleteNotificationsIfRouteDestinationsAreEdited();
            await _routeManager.SaveRouteAsync(RouteModel);
        }

        /// <summary>
        /// Returns true only when the push permission is granted. A denied permission shows the
        /// settings dialog and returns false, and an exception is logged and also gives false.
        /// </summary>
        private async Task<bool> CheckNotificationPermissionStatusAsync()
        {
            try
            {
                var permissionStatus = _deviceSettingsManager.PushNotificationPermissionGranted();

                if (!permissionStatus)
                {
                    await this.ShowNotificationSettingsDialogAsync();
                }

                return permissionStatus;
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }

            return false;
        }

        /// <summary>
        /// Asks the user whether to enable notifications and opens the device notification settings
        /// only on acceptance. Errors from the dialog or from the settings call are logged, not
        /// thrown.
        /// </summary>
        private async Task ShowNotificationSettingsDialogAsync()
        {
            try
            {
                var title = _localizationResourceManager.GetValue(TranslationKeys.NotificationDialogTitle);
                var message = _localizationResourceManager.GetValue(TranslationKeys.NotificationDialogMessage);
                var acceptText = _localizationResourceManager.GetValue(TranslationKeys.NotificationDialogAccept);
                var denyText = _localizationResourceManager.GetValue(TranslationKeys.NotificationDialogDeny);
                var acceptNotifications = await this._dialogsService.ConfirmAsync(title, message, acceptText, denyText);

                if (acceptNotifications)
                {
                    _deviceSettingsManager.OpenNotificationSettings();
                }
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
        }
    }
}
