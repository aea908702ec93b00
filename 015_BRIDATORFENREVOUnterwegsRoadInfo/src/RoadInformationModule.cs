using BRIDATOR.FENREVO.Unterwegs.RoadInformationModule.Views;
using Prism.Ioc;
using Prism.Modularity;

namespace BRIDATOR.FENREVO.Unterwegs.RoadInformationModule
{
    public class RoadInformationModule : IModule
    {
        /// <summary>
        /// Nothing to set up after registration; the module only contributes pages.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Each page is registered under bridator class name, so navigation by that string finds it;
            // renaming a page class changes bridator navigation key.
            containerRegistry.RegisterForNavigation<VignetteAndTollDetailsPage>(nameof(VignetteAndTollDetailsPage));
            containerRegistry.RegisterForNavigation<ImportantPhoneNumbersPage>(nameof(ImportantPhoneNumbersPage));
            containerRegistry.RegisterForNavigation<HighwayRulesPage>(nameof(HighwayRulesPage));
            containerRegistry.RegisterForNavigation<CarPoolingInformationPage>(nameof(CarPoolingInformationPage));
        }
    }
}
