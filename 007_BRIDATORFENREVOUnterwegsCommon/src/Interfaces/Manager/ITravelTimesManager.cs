/*
 * Travel times are fetched asynchronously as an IList. GetTravelTimesFromCache is synchronous, and
 * its name defaults to null. StoreTravelTimeInCache requires a name.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager
{
    public interface ITravelTimesManager
    {
        Task<IList<TravelTimeModel>> GetTravelTimesAsync();

        IEnumerable<TravelTimeModel> GetTravelTimesFromCache(string name = null);

        void StoreTravelTimeInCache(IList<TravelTimeModel> travelTimeModels, string name);
    }
}
