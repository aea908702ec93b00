/*
 * View model for a route notification detail page. It exposes the shown RouteModel and slots for
 * close and save commands as change-notifying properties. The constructor only forwards its
 * services to ViewModelBase and assigns no commands. Both commands therefore stay null until
 * something sets them, and NotificationDetails must be set by whoever opens the page.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.PushNotificaitons;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Prism.Commands;
using Prism.Events;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.ViewModels
{
    [System.ComponentModel.Description("Route notifications detail page")]
    public class RouteNotificationsDetailsPageViewModel : Common.Implementations.ViewModelBase
    {
        private DelegateCommand _closeCommand;
        private RouteModel _notificationDetails;
        private DelegateCommand _saveCommand;
        /// <summary>
        /// settings may be omitted; the default null is passed straight to the base class.
        /// </summary>
        public RouteNotificationsDetailsPageViewModel(
            ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            IThemeService themeService,
            IAccessibilityService accessibilityService,
            ISettings settings = null
            ) : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService, settings)
        {

        }

        /// <summary>
        /// Each setter here compares with Equals and raises PropertyChanged only when the value
        /// actually changes.
        /// </summary>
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

        /// <summary>
        /// The whole RouteModel being displayed; replacing it with the same reference raises no
        /// notification.
        /// </summary>
        public RouteModel NotificationDetails
        {
            get { return _notificationDetails; }
            set
            {
                if (Equals(_notificationDetails, value))
                {
                    return;
                }

                _notificationDetails = value;
                OnPropertyChanged(nameof(NotificationDetails));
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
    }
}
