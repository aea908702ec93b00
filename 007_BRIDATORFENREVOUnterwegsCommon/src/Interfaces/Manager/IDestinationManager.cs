/*
 * Manages DestinationModel items: the current location, a full fetch, a cached fetch, saving,
 * removing one, and removing unused ones.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager
{
    public interface IDestinationManager
    {
        Task<DestinationModel> GetCurrentLocationAsync();

        Task<IEnumerable<DestinationModel>> GetDestinationsAsync();

        Task<IEnumerable<DestinationModel>> GetDestinationsFromCacheAsync();

        Task RemoveDestinationAsync(DestinationModel destination);

        Task RemoveUnusedDestinationsAsync();

        /// <summary>
        /// fireChangedEvent defaults to true, so a caller has to pass false explicitly to save
        /// without it.
        /// </summary>
        Task SaveDestinationAsync(DestinationModel destination, bool fireChangedEvent = true);
    }
}
