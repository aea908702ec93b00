using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Service
{
    /// <summary>
    /// Holds in-memory login state, device and registration ids, and map filters for the session.
    /// </summary>
    public class UserInfoService : IUserInfoService
    {
        private bool _isLoggedToDivi;

        public event EventHandler OnLoginStatusChanged;

        public string DeviceId { get; set; }

        public bool IsLoggedToCivi { get; set; }

        public bool IsLoggedToDivi
        {
            get => _isLoggedToDivi;

            set
            {
                // The field changes before listeners are notified, so reading IsLoggedToDivi
                // inside the handler gives the new value; setting an equal value raises nothing.
                if (_isLoggedToDivi != value)
                {
                    _isLoggedToDivi = value;
                    OnLoginStatusChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public MapFiltersModel MapFilters { get; set; }

        public LocationModel PredefinedLocation { get ; set; }

        public string RegistrationId { get; set; }
    }
}
