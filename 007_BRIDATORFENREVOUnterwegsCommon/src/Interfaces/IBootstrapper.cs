using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    /// <summary>
    /// InitAsync drives startup; AppInitState reports bridator progress.
    /// </summary>
    public interface IBootstrapper
    {
        AppInitializationState AppInitState { get; }
        Task InitAsync();
    }
}
