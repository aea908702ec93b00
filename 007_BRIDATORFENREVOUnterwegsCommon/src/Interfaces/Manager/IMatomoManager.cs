/*
 * Declares one parameterless asynchronous call, TrackItemCount, which returns no value.
 */
using System.Threading.Tasks;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager
{
    public interface IMatomoManager
    {
        Task TrackItemCount();
    }
}
