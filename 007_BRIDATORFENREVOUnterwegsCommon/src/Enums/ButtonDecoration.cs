/*
 * Values 0 to 2; None is 0, the default for an unset field.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Enums
{
    public enum ButtonDecoration
    {
        None,
        Edit,
        Close
    }
}
