namespace BRIDATOR.FENREVO.Unterwegs.ProductsModule;

#region using

using System;
using BRIDATOR.FENREVO.Unterwegs.Common.Constants;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.ProductsModule.Views;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Stateless;
using Xamarin.CommunityToolkit.Helpers;

#endregion

public class ProductsModule : IModule
{

    /// <summary>
    /// Notifies the module that it has be initialized.
    /// </summary>
    /// <param name="containerProvider">The container provider.</param>
    public void OnInitialized(IContainerProvider containerProvider)
    {

    }

    /// <summary>
    /// Registers the <see cref="T:Prism.Ioc.IContainerRegistry" /> types for the module.
    /// </summary>
    /// <param name="containerRegistry">The container registry.</param>
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        RegisterTollProductsStateMachine();

        containerRegistry.RegisterForRegionNavigation<SoldProductsPage>("SoldProductsView");
        containerRegistry.RegisterForNavigation<AllProductsPage>("AllProductsPage");

    }

    /// <summary>
    /// Registers Toll Products State Machine.
    /// </summary>
    private void RegisterTollProductsStateMachine()
    {
        // Resolved before the try block so the catch can log; if this resolve throws, the
        // exception escapes RegisterTypes.
        ILoggerProxy logger = ContainerLocator.Container.Resolve<ILoggerProxy>();

        try
        {
            // Resolved from the global ContainerLocator during RegisterTypes, so these services
            // must already be registered before this module loads.
            IApplicationStateManager applicationStateManager = ContainerLocator.Container.Resolve<IApplicationStateManager>();
            IEventAggregator eventAggregator = ContainerLocator.Container.Resolve<IEventAggregator>();

            //Create State Machine. Set origin state.
            StateMachine<ApplicationMachineState, ApplicationStateTrigger> tollProductsStateMachine =
                new StateMachine<ApplicationMachineState, ApplicationStateTrigger>(ApplicationMachineState.InIdle);

            // Configure state descriptions for transitions
            tollProductsStateMachine
                .Configure(ApplicationMachineState.InIdle)
                .Permit(ApplicationStateTrigger.LoginDiviChanged, ApplicationMachineState.RefreshRequired);

            // The machine starts in InIdle; a DiVi login change moves it to RefreshRequired (the
            // state the home page checks before reloading the products), and only
            // TollProductsRefreshed, fired by the home page, moves it back.
            tollProductsStateMachine
                .Configure(ApplicationMachineState.RefreshRequired)
                .Permit(ApplicationStateTrigger.TollProductsRefreshed, ApplicationMachineState.InIdle)
                .OnEntryFrom(ApplicationStateTrigger.LoginDiviChanged, () =>
                {
                    // Fires only when RefreshRequired is entered via LoginDiviChanged, asking the
                    // main page to refresh.
                    eventAggregator.GetEvent<MainPageRefreshEvent>().Publish(null);
                });

            // The "TollProducts" key identifies this machine to the state manager.
            applicationStateManager.RegisterStateMachine("TollProducts", tollProductsStateMachine, true);
        }
        catch (Exception e)
        {
            // Failures are logged and swallowed, so page registration below still runs without the
            // state machine.
            logger.Error(e.Message, e);
        }
    }
}
