using Prism.Ioc;
using Prism.Modularity;

namespace BRIDATOR.FENREVO.Unterwegs.ChargingStationModule;
public class ChargingStationModule : IModule
{
    /// <summary>
    /// Empty on purpose, so loading this module runs no startup work.
    /// </summary>
    public void OnInitialized(IContainerProvider containerProvider) { }
}
