/*
 * Registers the charging-station screens with the Prism container so they can be navigated to by
 * name: the main and details pages as full pages, the close-by and search views as region content.
 */
using BRIDATOR.FENREVO.Unterwegs.ChargingStationModule.Constants;
using BRIDATOR.FENREVO.Unterwegs.ChargingStationModule.Views;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using Prism.Ioc;
using Prism.Modularity;

namespace BRIDATOR.FENREVO.Unterwegs.ChargingStationModule;
public class ChargingStationModule : IModule
{
    /// <summary>
    /// Nothing happens after initialization because all setup is done in RegisterTypes.
    /// </summary>
    public void OnInitialized(IContainerProvider containerProvider) { }

    /// <summary>
    /// Registers the pages and region views under the names their callers navigate to.
    /// </summary>
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterForNavigation<ChargingStationMainPage>(PageNames.ChargingStationMainPage);
        containerRegistry.RegisterForNavigation<ChargingStationDetailsPage>(PageNames.ChargingStationDetailsPage);
        // Region navigation places these views inside a region of a host page rather than opening
        // them as separate pages.
        containerRegistry.RegisterForRegionNavigation<ChargingStationCloseByPage>(ChargingStationNames.ChargingStationCloseByView);
        containerRegistry.RegisterForRegionNavigation<ChargingStationSearchPage>(ChargingStationNames.ChargingStationSearchView);
    }
}
