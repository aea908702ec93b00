using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule.Constants;
using BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule.Implementations;
using BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule.Views;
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

        /// <summary>
        /// Registers the filter service, the pages and the region views under the names their callers use;
        /// the start page's key is plural ("SalesLocationsStartPage") while its class is not.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<ISalesLocationsFilter, SalesLocationsFilter>();
            containerRegistry.RegisterForNavigation<SalesLocationStartPage>(PageNames.SalesLocationsStartPage);
            containerRegistry.RegisterForNavigation<SalesLocationDetailsPage>(PageNames.SalesLocationDetailsPage);
            containerRegistry.RegisterForRegionNavigation<SalesLocationCloseByPage>(SalesLocationNames.SalesLocationCloseByView);
            containerRegistry.RegisterForRegionNavigation<SalesLocationSearchPage>(SalesLocationNames.SalesLocationSearchView);
        }
    }
}
