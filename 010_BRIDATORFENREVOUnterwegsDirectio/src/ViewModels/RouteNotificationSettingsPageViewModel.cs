/*
 * View model for a page listing saved routes that have push notifications. On this page the user
 * edits a route's notification in a bottom sheet, saves it, deletes it with an undo snackbar, or
 * opens route creation. On navigation, Routes is filled first from the route cache and then again
 * from the backend; both paths go through LoadNotificationForRoutesAsync, which fetches each
 * route's definitions and keeps only routes that have any. Every save, delete and undo calls the
 * push notification manager and then reloads from the backend, so Routes is rebuilt after each
 * change. The edit command sets _currentRoute and CurrentNotification, and the save command reads
 * them.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.PushNotificaitons;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using System;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.ViewModels
{
    [Description("Notification settings page")]
    public class RouteNotificationSettingsPageViewModel : Common.Implementations.ViewModelBase
    {
        /// <summary>
        /// Route picked by EditNotificationCommand. SaveRouteInformationCommand saves whatever
        /// route this holds, so saving depends on an edit having run first.
        /// </summary>
        private RouteModel _currentRoute;
        /// <summary>
        /// Written on each load but read only as the argument to SetCaptionText.
        /// </summary>
        private bool _hasNotifications;
        /// <summary>
        /// The notification removed by the latest delete, kept for the snackbar's undo action. A
        /// later delete overwrites it, and a successful undo sets it back to null.
        /// </summary>
        private RouteNotificationModel _lastDeletedNotification;
        private IPushNotificationsManager _pushNotificationsManager;
        private IRouteManager _routeManager;
        private ITripManager _tripManager;
        private string _captionText;
        private DelegateCommand _closeCommand;
        private DelegateCommand _createRouteCommand;
        private RouteNotificationModel _currentNotification;
        private DelegateCommand<RouteModel> _deleteNotificationCommand;
        private DelegateCommand<RouteModel> _editNotificationCommand;
        private ObservableCollection<RouteModel> _routes;
        private DelegateCommand _saveCommand;
 
        #region Constructor

        public RouteNotificationSettingsPageViewModel(
            ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IRouteManager routeManager,
            IPushNotificationsManager pushNotificationManager,
            IEventAggregator eventAggregator,
            ITripManager tripManager,
            IThemeService themeService,
            IAccessibilityService accessibilityService,
            ISettings settings
            ) : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService, settings)
        {
            _routeManager = routeManager;
            _pushNotificationsManager = pushNotificationManager;
            _tripManager = tripManager;

            // The indicator is shown for the whole delete and hidden in finally. Errors are only
            // logged, so the user gets no failure message.
            DeleteNotificationCommand = new DelegateCommand<RouteModel>(async route =>
            {
                try
                {
                    await StartActivityIndicator();
                    await DeleteNotificationForRoute(route);
                }
                catch (Exception e)
                {
                    _log.Error(e.Message, e);
                }
                finally
                {
                    StopActivityIndicator();
                }
            });

            // Shows the route's first notification in the bottom sheet; CurrentNotification
            // becomes null when the list is empty. The route and its Notifications must be
            // non-null. The notification is the list element itself, so edits bound to it change
            // the route.
            EditNotificationCommand = new DelegateCommand<RouteModel>(route =>
            {
                _currentRoute = route;
                CurrentNotification = _currentRoute.Notifications.FirstOrDefault();
                IsBottomSheetVisible = true;
            });

            CloseRouteInformationCommand = new DelegateCommand(() =>
            {
                IsBottomSheetVisible = false;
            });

            // The bottom sheet closes only after the save finishes without an exception. On
            // failure it stays open and the error is logged.
            SaveRouteInformationCommand = new DelegateCommand(async () =>
            {
                try
                {
                    await StartActivityIndicator();
                    await SaveRouteNotificationChangesAsync(_currentRoute);
                    IsBottomSheetVisible = false;
                }
                catch (Exception e)
                {
                    _log.Error(e.Message, e);
                }
                finally
                {
                    StopActivityIndicator();
                }
            });

            // Prism navigates by page name, so this string must match the registered page name
            // exactly. Failures are only logged.
            CreateRouteCommand = new DelegateCommand(async () =>
            {
                try
                {
                    await NavigationService.NavigateAsync("RouteConfiguratioPage");
                }
                catch (Exception e)
                {
                    _log.Error(e.Message, e);
                }
            });
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set only through SetCaptionText. The ordinal check skips PropertyChanged when the text
        /// is unchanged.
        /// </summary>
        public string CaptionText
        {
            get { return _captionText; }
            set
            {
                if (string.Equals(_captionText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _captionText = value;
                OnPropertyChanged(nameof(CaptionText));
            }
        }

        public DelegateCommand CloseRouteInformationCommand
        {
            get { return _closeCommand; }
            set
            {
                if (Equals(_closeCommand, value))
                {
                    return;
                }

                _closeCommand = value;
                OnPropertyChanged(nameof(CloseRouteInformationCommand));
            }
        }

        public DelegateCommand CreateRouteCommand
        {
            get { return _createRouteCommand; }
            set
            {
                if (Equals(_createRouteCommand, value))
                {
                    return;
                }

                _createRouteCommand = value;
                OnPropertyChanged(nameof(CreateRouteCommand));
            }
        }

        /// <summary>
        /// SaveRouteNotificationChangesAsync writes link ids onto this object, so it must be
        /// non-null when save runs.
        /// </summary>
        public RouteNotificationModel CurrentNotification
        {
            get { return _currentNotification; }
            set
            {
                if (Equals(_currentNotification, value))
                {
                    return;
                }

                _currentNotification = value;
                OnPropertyChanged(nameof(CurrentNotification));
            }
        }

        public DelegateCommand<RouteModel> DeleteNotificationCommand
        {
            get { return _deleteNotificationCommand; }
            set
            {
                if (Equals(DeleteNotificationCommand, value))
                {
                    return;
                }

                _deleteNotificationCommand = value;
                OnPropertyChanged(nameof(DeleteNotificationCommand));
            }
        }

        public DelegateCommand<RouteModel> EditNotificationCommand
        {
            get { return _editNotificationCommand; }
            set
            {
                if (Equals(EditNotificationCommand, value))
                {
                    return;
                }

                _editNotificationCommand = value;
                OnPropertyChanged(nameof(EditNotificationCommand));
            }
        }

        public ObservableCollection<RouteModel> Routes
        {
            get { return _routes; }
            set
            {
                if (Equals(Routes, value))
                {
                    return;
                }

                _routes = value;
                OnPropertyChanged(nameof(Routes));
            }
        }

        public DelegateCommand SaveRouteInformationCommand
        {
            get { return _saveCommand; }
            set
            {
                if (Equals(_saveCommand, value))
                {
                    return;
                }

                _saveCommand = value;
                OnPropertyChanged(nameof(SaveRouteInformationCommand));
            }
        }

        #endregion

        #region Lifecycle

        /// <summary>
        /// async void, so every exception must be caught here. The indicator stops after the cache
        /// load so the cached list is visible while the backend reload runs. It is stopped again in
        /// finally for the error path.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                await StartActivityIndicator();
                base.OnNavigatedTo(parameters);

                await LoadRoutesAndNotificationsFromCacheAsync();
                StopActivityIndicator();

                await LoadRoutesAndNotificationsFromBackendAsync();
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
            finally
            {
                StopActivityIndicator();
            }
        }

        #endregion

        /// <summary>
        /// Saves the route's definitions, then reloads from the backend so Routes reflects the
        /// stored state.
        /// </summary>
        private async Task AddRouteNotificationAsync(RouteModel route)
        {
            await _pushNotificationsManager.SavePushDefinitionsAsync(route, false);
            await LoadRoutesAndNotificationsFromBackendAsync();
        }

        /// <summary>
        /// Returns without doing anything for a null route or one with no notifications. The undo
        /// copy is prepared before the delete, while the route still lists the notification.
        /// </summary>
        private async Task DeleteNotificationForRoute(RouteModel route)
        {
            if (route == null || route.Notifications?.Any() != true)
            {
                return;
            }

            await SetLastDeletedNotification(route);
            await DeleteRouteNotificationAsync(route);

            var message = TranslationHelper.GetResource(TranslationKeys.RouteDeleted);
            var action = TranslationHelper.GetResource(TranslationKeys.RevertChanges);
            // The undo callback puts the kept notification back into the route's list and saves
            // the route again. If that throws, the error is logged and _lastDeletedNotification
            // stays set.
            this.HandleSnackBarMessage(message, action, async () =>
            {
                try
                {
                    route.Notifications.Add(_lastDeletedNotification);
                    await AddRouteNotificationAsync(route);
                    _lastDeletedNotification = null;
                }
                catch (Exception e)
                {
                    _log.Error(e.Message, e);
                }
            }, true);
        }

        private async Task DeleteRouteNotificationAsync(RouteModel route)
        {
            await _pushNotificationsManager.DeletePushDefinitionsAsync(route);
            await LoadRoutesAndNotificationsFromBackendAsync();
        }

        /// <summary>
        /// Looks up trips between the route's endpoints for its travel type and takes the first
        /// trip's OriginalRouteGipLinkIds. The result is null when the lookup returns null or an
        /// empty list.
        /// </summary>
        private async Task<List<string>> GetGipLinkIdsForRouteAsync(RouteModel route)
        {
            var tripInformation = await _tripManager.GetTripAsync(route.DestinationFrom, route.DestinationTo, route.TravelType);
            return tripInformation?.FirstOrDefault()?.OriginalRouteGipLinkIds;
        }

        /// <summary>
        /// For null or empty input, only the caption is reset and the method returns early. Routes
        /// is left untouched, so the previously shown list stays.
        /// </summary>
        private async Task LoadNotificationForRoutesAsync(IEnumerable<RouteModel> routes)
        {
            if (routes?.Any() != true)
            {
                _hasNotifications = false;
                SetCaptionText(_hasNotifications);
                return;
            }

            // Definitions are fetched one route at a time, each request awaited before the next.
            // Each route's Notifications list is overwritten.
            foreach (var route in routes)
            {
                var notifications = await _pushNotificationsManager.GetPushDefinitionsAsync(route);
                route.Notifications = await notifications.ToListInBackgroundAsync();
            }

            // Where is deferred, so it is enumerated twice: once by Count and once by the
            // collection constructor. Example: three routes with one holding notifications gives
            // HasNotificationText and a one-item Routes.
            var routesWithNotification = routes.Where(route => route.Notifications.Any());
            _hasNotifications = routesWithNotification.Count() > 0;
            SetCaptionText(_hasNotifications);
            // Setting null first raises two change notifications: bound views see an empty source
            // before the new collection.
            Routes = null;
            Routes = new ObservableCollection<RouteModel>(routesWithNotification);
        }

        private async Task LoadRoutesAndNotificationsFromBackendAsync()
        {
            var routes = await _routeManager.GetRoutesAsync();
            await LoadNotificationForRoutesAsync(routes);
        }

        private async Task LoadRoutesAndNotificationsFromCacheAsync()
        {
            var routes = await _routeManager.GetRoutesFromCacheAsync();
            await LoadNotificationForRoutesAsync(routes);
        }

        /// <summary>
        /// The link ids come from a fresh trip lookup just before saving. CurrentNotification is an
        /// element of route.Notifications when the edit command set it, so the saved route carries
        /// the new ids.
        /// </summary>
        private async Task SaveRouteNotificationChangesAsync(RouteModel route)
        {
            var gipLinkIds = await GetGipLinkIdsForRouteAsync(route);
            CurrentNotification.RouteGipLinkIds = gipLinkIds;

            await AddRouteNotificationAsync(route);
        }

        /// <summary>
        /// Picks between two translated captions; there is no third state for a failed load.
        /// </summary>
        private void SetCaptionText(bool hasNotifications)
        {
            CaptionText = hasNotifications ? TranslationHelper.GetResource(TranslationKeys.HasNotificationText) : TranslationHelper.GetResource(TranslationKeys.HasNoNotificationText);
        }

        /// <summary>
        /// Takes the route's first notification, zeroes its id, sets RouteId from the route and
        /// refreshes its link ids, so the undo action can save the same object again. Nothing
        /// happens when the route has no notification.
        /// </summary>
        private async Task SetLastDeletedNotification(RouteModel route)
        {
            _lastDeletedNotification = route.Notifications.FirstOrDefault();
            if (_lastDeletedNotification != null)
            {
                _lastDeletedNotification.RouteNotificationId = 0;
                _lastDeletedNotification.RouteId = route.RouteId;
                _lastDeletedNotification.RouteGipLinkIds = await GetGipLinkIdsForRouteAsync(route);
            }
        }
    }
}
