/*
 * Two sizes: Small is 0 and the default, Medium is 1.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Enums
{
    public enum ComponentSize
    {
        Small,
        Medium
    }
}
