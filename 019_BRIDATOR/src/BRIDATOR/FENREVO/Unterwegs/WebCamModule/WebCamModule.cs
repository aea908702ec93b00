using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Stateless;
using System;

namespace BRIDATOR.FENREVO.Unterwegs.WebCamModule
{
    public partial class WebCamModule : IModule
    {
        #region - Private methods -
        /// <summary>
        /// Does nothing; the machines are registered by the private methods.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        private void RegisterWebCameraStreetListStateMachine()
        {
            // The logger is resolved outside the try block, so a failure here propagates to the
            // caller instead of being logged.
            var l = Prism.Ioc.ContainerLocator.Container.Resolve<ILoggerProxy>();

            try
            {
                var applicationStateManager = Prism.Ioc.ContainerLocator.Container.Resolve<IApplicationStateManager>();
                StateMachine<ApplicationMachineState, ApplicationStateTrigger> applicationMachine =
                    new StateMachine<ApplicationMachineState,
                                    ApplicationStateTrigger>(ApplicationMachineState.Closed);

                // Both triggers lead to WebCamStreetList; Stateless throws on any other trigger
                // fired while Closed.
                applicationMachine.Configure(ApplicationMachineState.Closed)
                    .Permit(ApplicationStateTrigger.WebCamStreetListButtonClicked,
                            ApplicationMachineState.WebCamStreetList)
                    .Permit(ApplicationStateTrigger.FavoriteListButtonClicked,
                            ApplicationMachineState.WebCamStreetList);

                // Only PreventAccessBack leaves this state, unlike the favourites machine, which
                // leaves on BackButtonPressed.
                applicationMachine.Configure(ApplicationMachineState.WebCamStreetList)
                    .Permit(ApplicationStateTrigger.PreventAccessBack,
                            ApplicationMachineState.Closed);

                // Registered under the key "WebcamStreets"; lookups of this machine must use the
                // same string.
                applicationStateManager.RegisterStateMachine("WebcamStreets", applicationMachine, true);
            }
            catch (Exception ex)
            {
                l.Error(ex.Message, ex);
            }

        }

        private void RegisterWebCameraCarouselStateMachine()
        {
            var l = Prism.Ioc.ContainerLocator.Container.Resolve<ILoggerProxy>();

            try
            {
                // Resolved before the try block's logger would help; any failure resolving either
                // service or registering the machine is only logged, so the "WebcamFavorite"
                // machine is then absent.
                var applicationStateManager = Prism.Ioc.ContainerLocator.Container.Resolve<IApplicationStateManager>();
                var eventAggregator = Prism.Ioc.ContainerLocator.Container.Resolve<IEventAggregator>();
                StateMachine<ApplicationMachineState, ApplicationStateTrigger> applicationMachine =
                        new StateMachine<ApplicationMachineState,
                                        ApplicationStateTrigger>(ApplicationMachineState.Closed);

                applicationMachine.Configure(ApplicationMachineState.Closed)
                    .Permit(ApplicationStateTrigger.WebCamStreetListButtonClicked,
                            ApplicationMachineState.WebCamStreetList)
                    .Permit(ApplicationStateTrigger.FavoriteListButtonClicked,
                            ApplicationMachineState.WebCamStreetList);

                // Both opening triggers publish MainPageRefreshEvent with a null payload, so
                // subscribers must accept null. BackButtonPressed returns to Closed without
                // publishing.
                applicationMachine.Configure(ApplicationMachineState.WebCamStreetList)
                    .Permit(ApplicationStateTrigger.BackButtonPressed,
                            ApplicationMachineState.Closed)
                    .OnEntryFrom(ApplicationStateTrigger.WebCamStreetListButtonClicked, () => eventAggregator.GetEvent<MainPageRefreshEvent>().Publish(null))
                    .OnEntryFrom(ApplicationStateTrigger.FavoriteListButtonClicked, () => eventAggregator.GetEvent<MainPageRefreshEvent>().Publish(null));

                // Registered under "WebcamFavorite", distinct from the street list key.
                applicationStateManager.RegisterStateMachine("WebcamFavorite", applicationMachine, true);
            }
            catch (Exception ex)
            {
                l.Error(ex.Message, ex);
            }
        }
        #endregion
    }
}
