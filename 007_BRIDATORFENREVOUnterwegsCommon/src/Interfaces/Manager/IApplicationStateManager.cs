/*
 * Tracks Stateless state machines under string names. A machine is registered under a name,
 * triggers can be fired at it by that name, and its current ApplicationMachineState is read back
 * by the same name.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using Stateless;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager
{
    public interface IApplicationStateManager
    {
        void Fire(ApplicationStateTrigger trigger);

        void Fire(string stateMachineName, ApplicationStateTrigger trigger);

        ApplicationMachineState GetState(string stateMachineName);

        void RegisterStateMachine(
            string stateMachineName,
            StateMachine<ApplicationMachineState, ApplicationStateTrigger> stateMachine,
            bool ignoreUnhandledTrigger = true);
    }
}
