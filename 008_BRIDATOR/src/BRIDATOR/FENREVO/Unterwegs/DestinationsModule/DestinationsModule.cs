/*
 * Registers this module's navigable views and a state machine with a shared application state
 * manager. RegisterTypes builds and registers the machine first, then the views. The machine, the
 * logger, the state manager and the event aggregator all come from the global ContainerLocator
 * container. The machine moves between Offline and Initial. Entering Offline through any of four
 * triggers publishes a MainPageRefreshEvent with a null payload.
 */
using System;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using Stateless;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.DestinationsModule.Views;

namespace BRIDATOR.FENREVO.Unterwegs.DestinationsModule
{
    public partial class DestinationsModule : IModule
    {
        /// <summary>
        /// Does nothing; all setup happens in RegisterTypes.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
          
        }

        /// <summary>
        /// Registers the destinations block (region view) and the destination details page under
        /// the names their callers navigate to, and the block's state machine.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Failures inside the try block are logged, not thrown, so the view registrations
            // below still run.
            RegisterDestinationBlockStateMachine(containerRegistry);

            containerRegistry.RegisterForRegionNavigation<DestinationView>("DestinationView");
            containerRegistry.RegisterForNavigation<DestinationDetailsPage>("DestinationDetails");
        }

        private void RegisterDestinationBlockStateMachine(IContainerRegistry containerRegistry)
        {
            // This is resolved outside the try block, so a failure here propagates out of
            // RegisterTypes.
            ILoggerProxy loggerProxy = ContainerLocator.Container.Resolve<ILoggerProxy>();
            try
            {
                IApplicationStateManager applicationStateManager = ContainerLocator.Container.Resolve<IApplicationStateManager>();
                IEventAggregator eventAggregator = ContainerLocator.Container.Resolve<IEventAggregator>();

                // The machine starts in Offline, not Initial; Initial is reached only by firing
                // Online while Offline.
                var stateMachine = new StateMachine<ApplicationMachineState, ApplicationStateTrigger>(ApplicationMachineState.Offline);

                stateMachine.Configure(ApplicationMachineState.Initial)
                    .Permit(ApplicationStateTrigger.Loading, ApplicationMachineState.Offline)
                    .Permit(ApplicationStateTrigger.Offline, ApplicationMachineState.Offline)
                    .Permit(ApplicationStateTrigger.NetworkAvailable, ApplicationMachineState.Offline)
                    .Permit(ApplicationStateTrigger.NetworkNotAvailable, ApplicationMachineState.Offline);

                // Each OnEntryFrom action runs only when Offline is entered through that trigger,
                // so each of Initial's four transitions triggers a refresh.
                stateMachine.Configure(ApplicationMachineState.Offline)
                    .Permit(ApplicationStateTrigger.Online, ApplicationMachineState.Initial)
                    .OnEntryFrom(ApplicationStateTrigger.Offline, () =>
                    {
                       eventAggregator.GetEvent<MainPageRefreshEvent>().Publish(null);
                    })
                    .OnEntryFrom(ApplicationStateTrigger.Loading, () =>
                    {
                        eventAggregator.GetEvent<MainPageRefreshEvent>().Publish(null);
                    })
                    .OnEntryFrom(ApplicationStateTrigger.NetworkAvailable, () =>
                    {
                        eventAggregator.GetEvent<MainPageRefreshEvent>().Publish(null);
                    })
                    .OnEntryFrom(ApplicationStateTrigger.NetworkNotAvailable, () =>
                    {
                        eventAggregator.GetEvent<MainPageRefreshEvent>().Publish(null);
                    });

                applicationStateManager.RegisterStateMachine("Destinations", stateMachine, true);
            }
            catch (Exception ex)
            {
                // If any step fails, the machine is never registered with the state manager.
                loggerProxy.Error(ex.Message, ex);
            }
        }
    }
}
