/*
 * Values 0 to 2; Default is 0, so unset fields read as Default.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Enums
{
    public enum ColoredLabelState
    {
        Default,
        Green,
        Red
    }
}
