using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.ModuleNames;
using BRIDATOR.FENREVO.Unterwegs.Common.Observables;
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
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        private void RegisterTrafficCloseByStateMachine()
        {
            // Resolved outside the try, so a failure to resolve the logger is not caught here.
            var logger = Prism.Ioc.ContainerLocator.Container.Resolve<ILoggerProxy>();
            try
            {
                var appStateManager = Prism.Ioc.ContainerLocator.Container.Resolve<IApplicationStateManager>();
                // The machine starts in Running, and each state permits one trigger only; firing
                // any other trigger throws in Stateless unless the caller checks first.
                StateMachine<ApplicationMachineState, ApplicationStateTrigger> traficCbMachine = new StateMachine<ApplicationMachineState, ApplicationStateTrigger>(ApplicationMachineState.Running);
                traficCbMachine.Configure(ApplicationMachineState.Background)
                                .Permit(ApplicationStateTrigger.DeviceLocked, ApplicationMachineState.Running);
                traficCbMachine.Configure(ApplicationMachineState.Running)
                                .Permit(ApplicationStateTrigger.DeviceUnlocked, ApplicationMachineState.Background);
                // Registration failures are logged and swallowed, so module setup continues
                // without this machine.
                appStateManager.RegisterStateMachine("TrafficCloseBy", traficCbMachine, true);
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
            }
        }
    }
}
