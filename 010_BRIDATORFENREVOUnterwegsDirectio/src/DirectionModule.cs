/*
 * Prism module that, while registering types, builds a Stateless state machine for the route
 * screens, hands it to the application state manager under the key "Routes", and then maps the
 * module's pages to string navigation keys. The machine starts in RouteInfo. Stopping a route,
 * activating notifications or closing a trip moves it to AllRoutes and publishes a
 * MainPageRefreshEvent with a null payload, while ConfigureAndSave returns it to RouteInfo. Its
 * services come from the static container locator, and any failure while resolving or configuring
 * them is logged and swallowed, so no machine gets registered.
 */
namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule
{
    using BRIDATOR.FENREVO.CommonLibraries.Logging;
    using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
    using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
    using BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views;
    using Prism.Events;
    using Prism.Ioc;
    using Prism.Modularity;
    using Stateless;
    using System;

    public class DirectionModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {

        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {

            // The machine is built first, and because its errors are caught inside, the page
            // registrations below still run even if that setup fails.
            RegisterRoutsStateMachine();

            // This key is registered for region navigation, so it is reached by navigating a
            // region, while the keys below are ordinary page navigation targets.
            containerRegistry.RegisterForRegionNavigation<RouteInformationPage>("RouteInformationView");
            containerRegistry.RegisterForNavigation<RouteInformationDetailsPage>("RouteInformationDetails");
            containerRegistry.RegisterForNavigation<RoutePlannerPage>("RoutePlannerPage");
            containerRegistry.RegisterForNavigation<RouteNotificationSettingsPage>("RouteNotificationSettings");
            containerRegistry.RegisterForNavigation<RouteNotificationConfigurationPage>("RouteNotificationConfigurationPage");

            containerRegistry.RegisterForNavigation<AllRoutesPage>("AllRoutesPage");
            // The key string is spelled exactly as shown, and any navigation call has to use this
            // same string to reach the page.
            containerRegistry.RegisterForNavigation<RouteConfigurationPage>("RouteConfiguratioPage");
            containerRegistry.RegisterForNavigation<RouteConfigurationDestinationSelectionPage>("RouteConfigurationDestinationSelection");
            containerRegistry.RegisterForNavigation<RouteConfigurationJunctionSelectionPage>("RouteConfigurationJunctionSelection");
        }

        private void RegisterRoutsStateMachine()
        {
            // The logger is resolved outside the try so the catch block can use it, which means a
            // failure here escapes RegisterTypes.
            var logging = Prism.Ioc.ContainerLocator.Container.Resolve<ILoggerProxy>();

            try
            {
                var navigation = Prism.Ioc.ContainerLocator.Container.Resolve<IApplicationStateManager>();
                var eventAggregator = Prism.Ioc.ContainerLocator.Container.Resolve<IEventAggregator>();

                // RouteInfo is the starting state, so the first valid triggers are StopRoute,
                // ActivateRouteNotifications and CloseTrip.
                var application = new StateMachine<ApplicationMachineState, ApplicationStateTrigger>(ApplicationMachineState.RouteInfo);

                application.Configure(ApplicationMachineState.RouteInfo)
                .Permit(ApplicationStateTrigger.StopRoute, ApplicationMachineState.AllRoutes)
                .Permit(ApplicationStateTrigger.ActivateRouteNotifications, ApplicationMachineState.AllRoutes)
                .Permit(ApplicationStateTrigger.CloseTrip, ApplicationMachineState.AllRoutes);

                application.Configure(ApplicationMachineState.AllRoutes)
                .Permit(ApplicationStateTrigger.ConfigureAndSave, ApplicationMachineState.RouteInfo)
                .OnEntryFrom(ApplicationStateTrigger.StopRoute, () =>
                {
                    eventAggregator.GetEvent<MainPageRefreshEvent>().Publish(null);
                })
                .OnEntryFrom(ApplicationStateTrigger.ActivateRouteNotifications, () =>
                {
                    eventAggregator.GetEvent<MainPageRefreshEvent>().Publish(null);
                })
                .OnEntryFrom(ApplicationStateTrigger.CloseTrip, () =>
                {
                    eventAggregator.GetEvent<MainPageRefreshEvent>().Publish(null);
                })
                

                ;

                navigation.RegisterStateMachine("Routes", application, true);
            }
            catch (Exception ex)
            {
                logging.Error(ex.Message, ex);
            }
        }

    }
}
