using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.ParkAndDriveModule.Views;
using Prism.Ioc;
using Prism.Modularity;

namespace BRIDATOR.FENREVO.Unterwegs.ParkAndDriveModule
{
    /// <summary>
    /// Park and drive pages; the data is loaded by the bootstrapper and shown on the common map.
    /// </summary>
    public class ParkAndDriveModule : IModule
    {
        /// <summary>
        /// Empty on purpose; the park and drive data comes from the bootstrapper.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        /// <summary>
        /// Registers the pages under the names the map and the street lists navigate to.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<ParkAndDriveDetailsPage>(PageNames.ParkAndDriveDetailsPage);
            containerRegistry.RegisterForNavigation<ParkAndDriveStreetItemsPage, StreetItemsPageViewModel<ParkAndDriveModel>>(PageNames.StreetParkAndDriveItemsPage);
        }
    }
}
