/*
 * Prism module that registers the rest-area screens with the container. Three pages are registered
 * for page navigation by page name, and two views for region navigation by view name. Nothing
 * further happens at initialization.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.RestAreasModule.Constants;
using BRIDATOR.FENREVO.Unterwegs.RestAreasModule.Views;
using Prism.Ioc;
using Prism.Modularity;

namespace BRIDATOR.FENREVO.Unterwegs.RestAreasModule
{
    public partial class RestAreasModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        /// <summary>
        /// Registers the rest-area pages and region views under the names the callers navigate to.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<RestAreasStartPage>(PageNames.RestAreasStart);
            containerRegistry.RegisterForNavigation<RestAreaDetailsPage>(PageNames.RestAreaDetailsPage);
            // The view model is bound explicitly here, as StreetItemsPageViewModel closed over
            // ParkingInfoModel, rather than being located by Prism's naming convention.
            containerRegistry.RegisterForNavigation<RestAreaStreetItemsPage, StreetItemsPageViewModel<ParkingInfoModel>>(PageNames.StreetRestAreaItemsPage);

            // Region views are shown inside a region of a hosting page.
            containerRegistry.RegisterForRegionNavigation<RestAreasCloseByPage>(RestAreasNames.RestAreasCloseByView);
            containerRegistry.RegisterForRegionNavigation<RestAreasStreetsSelectionPage>(RestAreasNames.RestAreasStreetNavigationView);
        }
    }
}
