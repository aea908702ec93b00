/*
 * Holds a route's trip timing (total minutes, delay minutes and a delay flag), its identifiers and
 * an attached trip, raising PropertyChanged only when a setter gets a value different from the
 * stored one. NormalTimeMinutes is computed on each read, so the setters for Minutes and
 * DelayMinutes raise it too. TripModel is left out of Json.NET serialization, and DatabaseId can
 * be assigned only from inside this assembly.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    public class RouteTripInfoModel : INotifyPropertyChanged
    {
        #region Fields

        private long _DatabaseId;
        private int _DelayMinutes;
        private bool _IsRouteDelayed;
        private bool _IsSameRoute;
        private int _Minutes;
        private string _RouteExtrernalId;
        private TripModel _TripModel;

        #endregion

        #region Events

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        public long DatabaseId
        {
            get => _DatabaseId;
            // Code outside this assembly can read DatabaseId but not assign it; assigning it still
            // raises PropertyChanged when the value changes.
            internal set
            {
                if (_DatabaseId == value) return;

                _DatabaseId = value;
                OnPropertyChanged(nameof(DatabaseId));
            }
        }

        public int DelayMinutes
        {
            get => _DelayMinutes;
            set
            {
                if (_DelayMinutes == value) return;

                _DelayMinutes = value;
                // NormalTimeMinutes depends on this value, so bridator change is raised first.
                OnPropertyChanged(nameof(NormalTimeMinutes));
                OnPropertyChanged(nameof(DelayMinutes));
            }
        }

        /// <summary>
        /// Set on bridator own and not derived from DelayMinutes; changing the delay leaves this flag
        /// unchanged.
        /// </summary>
        public bool IsRouteDelayed
        {
            get => _IsRouteDelayed;
            set
            {
                if (_IsRouteDelayed == value) return;

                _IsRouteDelayed = value;
                OnPropertyChanged(nameof(IsRouteDelayed));
            }
        }

        public bool IsSameRoute
        {
            get => _IsSameRoute;
            set
            {
                if (_IsSameRoute == value) return;

                _IsSameRoute = value;
                OnPropertyChanged(nameof(IsSameRoute));
            }
        }

        public int Minutes
        {
            get => _Minutes;
            set
            {
                if (_Minutes == value) return;

                _Minutes = value;
                // NormalTimeMinutes depends on this value, so bridator change is raised as well.
                OnPropertyChanged(nameof(NormalTimeMinutes));
                OnPropertyChanged(nameof(Minutes));
            }
        }

        /// <summary>
        /// Not clamped: Minutes 45 and DelayMinutes 10 give 35, while Minutes 5 and DelayMinutes 10
        /// give -5.
        /// </summary>
        public int NormalTimeMinutes => Minutes - DelayMinutes;

        public string RouteExtrernalId
        {
            get => _RouteExtrernalId;
            set
            {
                // Ordinal, case-sensitive comparison; null and a set id are unequal, so going from
                // null to an id raises.
                if (string.Equals(_RouteExtrernalId, value, StringComparison.Ordinal)) return;

                _RouteExtrernalId = value;
                OnPropertyChanged(nameof(RouteExtrernalId));
            }
        }

        /// <summary>
        /// Json.NET skips this property when writing and when reading, so after deserialization it
        /// stays at its default of null until assigned.
        /// </summary>
        [JsonIgnore]
        public TripModel TripModel
        {
            get => _TripModel;
            set
            {
                if (Equals(_TripModel, value)) return;

                _TripModel = value;
                OnPropertyChanged(nameof(TripModel));
            }
        }

        #endregion

        #region Methods

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        #endregion
    }
}
