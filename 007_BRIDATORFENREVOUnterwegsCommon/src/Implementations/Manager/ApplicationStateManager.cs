/*
 * Keeps named Stateless state machines in a dictionary so callers can register them, fire a
 * trigger at one machine or at all of them, and read a machine's state. Until a name is
 * registered, firing at it does nothing and GetState returns Unknown. Both Fire overloads log
 * exceptions as errors instead of throwing them.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;

using Stateless;

using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Manager
{
    public class ApplicationStateManager : IApplicationStateManager
    {
        private readonly ILoggerProxy _loggerProxy;
        /// <summary>
        /// Keys use the default case-sensitive string comparison, so names must match exactly.
        /// </summary>
        private readonly Dictionary<string, StateMachine<ApplicationMachineState, ApplicationStateTrigger>> _applicationSateMachines =
            new Dictionary<string, StateMachine<ApplicationMachineState, ApplicationStateTrigger>>();

        public ApplicationStateManager(ILoggerProxy loggerProxy)
        {
            _loggerProxy = loggerProxy;
        }

        public void Fire(string stateMachineName, ApplicationStateTrigger trigger)
        {
            try
            {
                // This check sits inside the try, so a null or empty name is logged as an error
                // rather than thrown to the caller.
                if (string.IsNullOrEmpty(stateMachineName))
                {
                    throw new ArgumentNullException(nameof(stateMachineName));
                }

                // An unregistered name is ignored without logging.
                if (_applicationSateMachines.ContainsKey(stateMachineName))
                {
                    _applicationSateMachines[stateMachineName]?.Fire(trigger);
                }

            }
            catch (Exception ex)
            {
                _loggerProxy.Error(ex.Message, ex);
            }
        }

        public void Fire(ApplicationStateTrigger trigger)
        {
            try
            {
                // Machines are fired one after another. An exception from one machine ends the
                // loop, so the later machines do not get the trigger, and it is logged once.
                _applicationSateMachines.ForEach(x => x.Value?.Fire(trigger));
            }
            catch (Exception ex)
            {
                _loggerProxy.Error(ex.Message, ex);
            }
        }

        public ApplicationMachineState GetState(string stateMachineName)
        {
            // Unlike in Fire, this exception is not caught and reaches the caller.
            if (string.IsNullOrEmpty(stateMachineName))
            {
                throw new ArgumentNullException(nameof(stateMachineName));
            }

            if (!_applicationSateMachines.ContainsKey(stateMachineName))
            {
                return ApplicationMachineState.Unknown;
            }

            return _applicationSateMachines[stateMachineName].State;
        }

        public void RegisterStateMachine(string stateMachineName, StateMachine<ApplicationMachineState, ApplicationStateTrigger> stateMachine, bool ignoreUnhandledTrigger = true)
        {
            if (string.IsNullOrEmpty(stateMachineName))
            {
                throw new ArgumentNullException(nameof(stateMachineName));
            }

            if (stateMachine == null)
            {
                throw new ArgumentNullException(nameof(stateMachine));
            }

            // Stateless throws when the current state does not permit a trigger, and this handler
            // logs it at debug level instead. With false, such a trigger throws, and Fire logs it
            // as an error.
            if (ignoreUnhandledTrigger)
            {
                stateMachine.OnUnhandledTrigger((state, trigger) =>
                {
                    _loggerProxy.Debug($"The {stateMachineName} state machine ignores unhandled trigger:{trigger} in state:{state}.", null);
                });
            }


            // Registering a name that already exists replaces the earlier machine.
            _applicationSateMachines[stateMachineName] = stateMachine;
        }
    }
}
