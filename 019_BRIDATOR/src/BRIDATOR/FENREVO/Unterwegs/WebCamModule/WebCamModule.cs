/*
 * Registers the webcam module's pages and region views with the Prism container, and sets up two
 * Stateless state machines that track favourite changes. RegisterTypes does all of this. Each
 * machine is built from services resolved through the static ContainerLocator, starts in InIdle
 * and is handed to the application state manager under its own name. The "WebcamStreets" machine
 * only marks that the street list must load again. The "WebcamFavorite" machine also publishes a
 * main-page refresh event each time a favourite changes.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.WebCamModule.Constants;
using BRIDATOR.FENREVO.Unterwegs.WebCamModule.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.WebCamModule.Views;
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
        /// Left empty because all setup happens in RegisterTypes, which Prism calls before this
        /// method.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        /// <summary>
        /// Registers the webcam tab, its region views and pages under the names the callers
        /// navigate to, then the "WebcamStreets" and "WebcamFavorite" state machines.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<WebCamStartPage>(PageNames.WebCamStart);
            containerRegistry.RegisterForNavigation<WebcamDetailsPage>(PageNames.WebCamDetailsPage);
            containerRegistry.RegisterForNavigation<WebcamStreetItemsPage>(PageNames.StreetWebcamItemsPage);

            // Region views are shown inside a region of a hosting page rather than as separate
            // pages, and their keys come from both PageNames and WebCamNames.
            containerRegistry.RegisterForRegionNavigation<WebCamCarouselPage>(PageNames.WebCamCarouselView);
            containerRegistry.RegisterForRegionNavigation<WebCamFavoritePage>(WebCamNames.WebCamFavoritesView);
            containerRegistry.RegisterForRegionNavigation<WebCamCloseByPage>(WebCamNames.WebCamCloseByView);
            // Only this region view is registered with an explicit view model type.
            containerRegistry.RegisterForRegionNavigation<WebCamStreetsSelectionPage, WebCamStreetSelectionPageViewModel>(WebCamNames.WebCamStreetNavigationView);

            // Both machines resolve services from the container while types are still being
            // registered, so the logger, state manager and event aggregator must already be
            // registered before this runs.
            RegisterWebCameraStreetListStateMachine();
            RegisterWebCameraCarouselStateMachine();
        }

        private void RegisterWebCameraStreetListStateMachine()
        {
            // The logger is resolved outside the try block, so a failure to resolve it propagates
            // out of RegisterTypes instead of being logged.
            var logger = Prism.Ioc.ContainerLocator.Container.Resolve<ILoggerProxy>();

            try
            {
                var applicationStateManager = Prism.Ioc.ContainerLocator.Container.Resolve<IApplicationStateManager>();
                StateMachine<ApplicationMachineState, ApplicationStateTrigger> applicationMachine =
                    new StateMachine<ApplicationMachineState,
                                    ApplicationStateTrigger>(ApplicationMachineState.InIdle);

                // A favourite change requires the street list to load again.
                applicationMachine.Configure(ApplicationMachineState.InIdle)
                    .Permit(ApplicationStateTrigger.WebCamerasFavoriteChanged,
                            ApplicationMachineState.RefreshRequired);

                // The street list fires WebCamerasStreetListRefreshed once it has loaded.
                applicationMachine.Configure(ApplicationMachineState.RefreshRequired)
                    .Permit(ApplicationStateTrigger.WebCamerasStreetListRefreshed,
                            ApplicationMachineState.InIdle);

                // Example: from InIdle, WebCamerasFavoriteChanged leads to RefreshRequired, and
                // WebCamerasStreetListRefreshed leads back to InIdle. No other trigger and state
                // pair has a transition configured here.
                applicationStateManager.RegisterStateMachine("WebcamStreets", applicationMachine, true);
            }
            catch (Exception ex)
            {
                // Any failure in resolving services or registering the machine is only logged, so
                // the module still loads without this machine.
                logger.Error(ex.Message, ex);
            }

        }

        private void RegisterWebCameraCarouselStateMachine()
        {
            var logger = Prism.Ioc.ContainerLocator.Container.Resolve<ILoggerProxy>();

            try
            {
                var applicationStateManager = Prism.Ioc.ContainerLocator.Container.Resolve<IApplicationStateManager>();
                // The entry action below captures this instance, so it is resolved once for each
                // registration.
                var eventAggregator = Prism.Ioc.ContainerLocator.Container.Resolve<IEventAggregator>();
                StateMachine<ApplicationMachineState, ApplicationStateTrigger> applicationMachine =
                        new StateMachine<ApplicationMachineState,
                                        ApplicationStateTrigger>(ApplicationMachineState.InIdle);

                applicationMachine.Configure(ApplicationMachineState.InIdle)
                    .Permit(ApplicationStateTrigger.WebCamerasFavoriteChanged,
                            ApplicationMachineState.RefreshRequired);

                // Each favourite change publishes MainPageRefreshEvent with a null payload, so
                // subscribers must accept null. WebCamerasFavoriteRefreshed returns to InIdle
                // without publishing.
                applicationMachine.Configure(ApplicationMachineState.RefreshRequired)
                    .PermitReentry(ApplicationStateTrigger.WebCamerasFavoriteChanged)
                    .Permit(ApplicationStateTrigger.WebCamerasFavoriteRefreshed,
                            ApplicationMachineState.InIdle)
                    .OnEntryFrom(ApplicationStateTrigger.WebCamerasFavoriteChanged, () => eventAggregator.GetEvent<MainPageRefreshEvent>().Publish(null));

                // Example: from InIdle, WebCamerasFavoriteChanged enters RefreshRequired and
                // publishes. A second change re-enters RefreshRequired and publishes again.
                // WebCamerasFavoriteRefreshed then returns to InIdle with no event.
                applicationStateManager.RegisterStateMachine("WebcamFavorite", applicationMachine, true);
            }
            catch (Exception ex)
            {
                // As above, the error is logged and the rest of the module's registration is
                // unaffected.
                logger.Error(ex.Message, ex);
            }
        }
        #endregion
    }
}
