using Prism.Ioc;
using Prism.Modularity;
using Xamarin.Essentials.Implementation;

namespace BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule
{
    public partial class SalesLocationsModule : IModule
    {
        /// <summary>
        /// Prism calls this after module registration; the module does no startup work here.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
