/*
 * Default is 0; Destructive is 3, the highest of the four values.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Enums
{
    public enum NotificationActionType
    {
        Default,
        AuthenticationRequired,
        Foreground,
        Destructive
    }
}
