/*
 * Holds one route's endpoints, identifiers, notifications, road sections, trip info and travel
 * type, and raises PropertyChanged only when a setter receives a value different from the current
 * one. Type is derived from the two destinations and not stored, so both destination setters raise
 * it as well, and the Notifications setter raises HasAnnouncements in the same way. Instances come
 * only from Create, which fills ExternalId with a new GUID string when no id is given.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    public class RouteModel : INotifyPropertyChanged
    {
        #region Fields         

        /// <summary>
        /// Both destinations start null, which Type reads as non-junction, so a fresh route reports
        /// LocationBased.
        /// </summary>
        private DestinationModel _DestinationFrom;
        private DestinationModel _DestinationTo;
        private string _ExternalId;
        /// <summary>
        /// Starts true, so a new route counts as having backend data until something sets it false.
        /// </summary>
        private bool _IsDataFromBackendAvailable = true;
        /// <summary>
        /// Notifications and RoadSections start as empty lists, but _OriginalCoordinates starts
        /// null, so readers of OriginalCoordinates must handle null.
        /// </summary>
        private IList<RouteNotificationModel> _Notifications = new List<RouteNotificationModel>();
        private List<LocationCoordinates> _OriginalCoordinates;
        private long _RouteId;
        private IList<RoadSectionModel> _RoadSections = new List<RoadSectionModel>();
        private TravelType _TravelType;
        private RouteTripInfoModel _TripInfo = new RouteTripInfoModel();

        #endregion

        #region Constructors

        /// <summary>
        /// Private, so code outside the class has to go through Create, which always assigns an
        /// ExternalId.
        /// </summary>
        private RouteModel()
        {
        }

        #endregion

        #region Events
        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        public DestinationModel DestinationFrom
        {
            get => _DestinationFrom;
            set
            {
                if (Equals(_DestinationFrom, value)) return;

                _DestinationFrom = value;
                // Type is computed from both destinations, so bridator change is raised along with the
                // destination itself.
                OnPropertyChanged(nameof(Type));
                OnPropertyChanged(nameof(DestinationFrom));
            }
        }

        public DestinationModel DestinationTo
        {
            get => _DestinationTo;
            set
            {
                if (Equals(_DestinationTo, value)) return;

                _DestinationTo = value;
                // Type is raised even when the new destination leaves its computed value the same.
                OnPropertyChanged(nameof(Type));
                OnPropertyChanged(nameof(DestinationTo));
            }
        }

        public string ExternalId
        {
            get => _ExternalId;
            set
            {
                // The ordinal comparison is case-sensitive, so a change in letter case alone still
                // counts as a change and raises.
                if (string.Equals(_ExternalId, value, StringComparison.Ordinal)) return;

                _ExternalId = value;
                OnPropertyChanged(nameof(ExternalId));
            }
        }

        /// <summary>
        /// False when Notifications is null or empty; adding items to the existing list in place
        /// raises no change for this property or for Notifications.
        /// </summary>
        public bool HasAnnouncements => _Notifications?.Any() == true;

        public bool IsDataFromBackendAvailable
        {
            get => _IsDataFromBackendAvailable;
            set
            {
                if (_IsDataFromBackendAvailable == value) return;

                _IsDataFromBackendAvailable = value;
                OnPropertyChanged(nameof(IsDataFromBackendAvailable));
            }
        }

        public IList<RouteNotificationModel> Notifications
        {
            get => _Notifications;
            set
            {
                // For lists such as List<T>, which don't override Equals, this compares
                // references, so assigning a different list with the same items still raises both
                // events.
                if (Equals(Notifications, value)) return;

                _Notifications = value;
                OnPropertyChanged(nameof(HasAnnouncements));
                OnPropertyChanged(nameof(Notifications));
            }
        }

        public List<LocationCoordinates> OriginalCoordinates
        {
            get => _OriginalCoordinates;
            set
            {
                if (Equals(OriginalCoordinates, value)) return;

                _OriginalCoordinates = value;
                OnPropertyChanged(nameof(OriginalCoordinates));
            }
        }

        public long RouteId
        {
            get => _RouteId;
            set
            {
                if (_RouteId == value) return;

                _RouteId = value;
                OnPropertyChanged(nameof(RouteId));
            }
        }

        public IList<RoadSectionModel> RoadSections
        {
            get => _RoadSections;
            set
            {
                if (Equals(RoadSections, value)) return;

                _RoadSections = value;
                OnPropertyChanged(nameof(RoadSections));
            }
        }

        public TravelType TravelType
        {
            get => _TravelType;
            set
            {
                if (_TravelType == value) return;

                _TravelType = value;
                OnPropertyChanged(nameof(TravelType));
            }
        }

        public RouteTripInfoModel TripInfo
        {
            get => _TripInfo;
            set
            {
                if (Equals(_TripInfo, value)) return;

                _TripInfo = value;
                OnPropertyChanged(nameof(TripInfo));
            }
        }

        public RouteType Type
        {
            get
            {
                // Example: From is a junction and To is a location, so neither this test nor the
                // next one holds and Type is Undefined.
                if ((DestinationFrom?.Type == DestinationType.Junction) &&
                    (DestinationTo?.Type == DestinationType.Junction))
                    return RouteType.JunctionBased;

                // Comparing the lifted results with false makes a null destination count as a
                // non-junction, so two null destinations give LocationBased.
                if ((DestinationFrom?.Type == DestinationType.Junction) == false &&
                    (DestinationTo?.Type == DestinationType.Junction) == false)
                    return RouteType.LocationBased;

                return RouteType.Undefined;
            }
        }

        #endregion

        #region Methods         

        /// <summary>
        /// The object initializer runs the ExternalId setter, which raises PropertyChanged before
        /// any handler can be attached; only a null argument leads to a generated id.
        /// </summary>
        public static RouteModel Create(string externalId = null) =>
          new RouteModel
          {
              ExternalId = externalId ?? GenerateExternalId()
          };

        /// <summary>
        /// Returns a new hyphenated 36-character GUID string on each call.
        /// </summary>
        public static string GenerateExternalId() => Guid.NewGuid().ToString();

        /// <summary>
        /// The setters pass names through nameof, so the CallerMemberName default applies only when
        /// a caller leaves out the argument.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        #endregion

    }
}
