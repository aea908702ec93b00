using Prism.Ioc;
using Prism.Modularity;

namespace BRIDATOR.FENREVO.Unterwegs.RestAreasModule
{
    public partial class RestAreasModule : IModule
    {
        /// <summary>
        /// Empty on purpose; Prism calls this once the module loads, so nothing runs here.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
