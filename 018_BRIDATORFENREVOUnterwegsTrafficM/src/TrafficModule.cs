/*
 * A Prism module for the traffic feature. It binds page and region-view types to the name
 * constants that other code navigates with. It then builds a two-state machine that tracks whether
 * the close-by traffic view needs reloading, and hands that machine to the application state
 * manager under the key "TrafficCloseBy". All of the work happens during type registration, and
 * OnInitialized is left empty.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Constants;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.TrafficModule.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.TrafficModule.Views;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Prism.Services;
using Stateless;
using System;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule
{
    public partial class TrafficModule : IModule
    {
        /// <summary>
        /// Nothing runs after the module loads, because every view and the state machine are set up
        /// in RegisterTypes.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        /// <summary>
        /// Registers the traffic tab, its region views and detail pages under the names the callers
        /// navigate to, then the "TrafficCloseBy" state machine.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<TrafficMessagesPage>(PageNames.TrafficMessages);
            containerRegistry.RegisterForNavigation<TrafficDetailsPage>(PageNames.TrafficDetailsPage);
            containerRegistry.RegisterForNavigation<ConstructionSiteDetailsPage>(PageNames.ConstructionSiteDetailsPage);
            // Both street-items pages use the same generic view model. Each one names its view
            // model explicitly, closed over TrafficModel here and over ConstructionSiteModel on
            // the next line, so each page gets its own typed view model.
            containerRegistry.RegisterForNavigation<TrafficStreetItemsPage, StreetItemsPageViewModel<TrafficModel>>(PageNames.StreetTrafficItemsPage);
            containerRegistry.RegisterForNavigation<ConstructionSiteStreetItemsPage, StreetItemsPageViewModel<ConstructionSiteModel>>(PageNames.StreetConstructionSiteItemsPage);

            // These views are loaded by name into regions inside a page rather than pushed as
            // pages. Only the close-by and waiting-times views name their view model explicitly.
            containerRegistry.RegisterForRegionNavigation<EmergencyMessagePage>(TrafficNames.EmergencyMessagePageView);
            containerRegistry.RegisterForRegionNavigation<ImportantMessagesPage>(TrafficNames.InformationMessagesPageView);
            containerRegistry.RegisterForRegionNavigation<TrafficCloseByView, TrafficCloseByViewViewModel>(TrafficNames.TrafficCloseByView);
            containerRegistry.RegisterForRegionNavigation<TrafficNavigationPage>(TrafficNames.TrafficNavigationView);
            containerRegistry.RegisterForRegionNavigation<ConstructionSitesNavigationPage>(TrafficNames.ConstrictionSitesNavigationView);
            containerRegistry.RegisterForRegionNavigation<WaitingTimesView, WaitingTimesViewViewModel>(TrafficNames.WaitingTimeView);

            // This is called last, so any failure while building the machine is logged inside the
            // method and every view above stays registered.
            RegisterTrafficCloseByStateMachine();
        }

        private void RegisterTrafficCloseByStateMachine()
        {
            // Services come from the static ContainerLocator, not from the registry passed in. The
            // logger is resolved outside the try, so a failure here escapes RegisterTypes.
            var logger = Prism.Ioc.ContainerLocator.Container.Resolve<ILoggerProxy>();
            try
            {
                var appStateManager = Prism.Ioc.ContainerLocator.Container.Resolve<IApplicationStateManager>();
                // The machine starts in RefreshRequired, so the first visit loads the map; the
                // close-by view fires TrafficCloseByRefreshed once loaded, and a location change
                // requires a reload again.
                StateMachine<ApplicationMachineState, ApplicationStateTrigger> trafficCloseByMachine = new StateMachine<ApplicationMachineState, ApplicationStateTrigger>(ApplicationMachineState.RefreshRequired);
                // Only two transitions exist: LocationChanged moves InIdle to RefreshRequired, and
                // TrafficCloseByRefreshed moves it back. Neither trigger has a permitted
                // transition in the other state.
                trafficCloseByMachine.Configure(ApplicationMachineState.InIdle)
                                .Permit(ApplicationStateTrigger.LocationChanged, ApplicationMachineState.RefreshRequired);
                trafficCloseByMachine.Configure(ApplicationMachineState.RefreshRequired)
                                .Permit(ApplicationStateTrigger.TrafficCloseByRefreshed, ApplicationMachineState.InIdle);
                // Other code finds this machine by the string key "TrafficCloseBy", so the key has
                // to match wherever the machine is looked up or fired.
                appStateManager.RegisterStateMachine("TrafficCloseBy", trafficCloseByMachine, true);
            }
            catch (Exception e)
            {
                // Only the error is logged. RegisterTypes still returns normally, and no
                // "TrafficCloseBy" machine is registered.
                logger.Error(e.Message, e);
            }
        }
    }
}
