/*
 * Declares mutable user state: device and registration identifiers, two login flags, map filters
 * and a predefined location, all nullable except the flags.
 */
#nullable enable

using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service
{
    public interface IUserInfoService
    {
        /// <summary>
        /// The event is nullable, so raising code must check for subscribers.
        /// </summary>
        public event EventHandler? OnLoginStatusChanged;

        public string? DeviceId { get; set; }

        public bool IsLoggedToCivi { get; set; }

        public bool IsLoggedToDivi { get; set; }

        public MapFiltersModel? MapFilters { get; set; }

        public LocationModel? PredefinedLocation { get; set; }

        public string? RegistrationId { get; set; }
    }
}
