/*
 * Max is 0 and Min is 4, so numbers rise as priority drops; the default is Max.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Enums
{
    public enum NotificationPriority
    {
        Max,
        High,
        Default,
        Low,
        Min
    }
}
