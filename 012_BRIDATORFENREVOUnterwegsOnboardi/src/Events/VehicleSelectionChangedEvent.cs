/*
 * Prism event without a payload: the second step publishes it, and the page re-raises NextStep's
 * CanExecuteChanged.
 */
using Prism.Events;

namespace BRIDATOR.FENREVO.Unterwegs.OnboardingModule.Events
{
    public class VehicleSelectionChangedEvent : PubSubEvent
    {
    }
}
