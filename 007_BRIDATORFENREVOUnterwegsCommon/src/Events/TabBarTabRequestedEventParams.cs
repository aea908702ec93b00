/*
 * Carries a tab name as the payload of the tab-request pub/sub event.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Events
{
    public class TabBarTabRequestedEventParams
    {
        public string TabName { get; set; }
    }
}
