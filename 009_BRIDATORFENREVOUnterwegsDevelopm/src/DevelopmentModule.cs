using Prism.Ioc;
using Prism.Modularity;

namespace BRIDATOR.FENREVO.Unterwegs.DevelopmentModule;

public partial class DevelopmentModule : IModule
{
    /// <summary>
    /// Left empty so loading the module does no work at start-up.
    /// </summary>
    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
