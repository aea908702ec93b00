/*
 * Unknown is 0 and the default; Bottom is 5, the last value.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Enums
{
    public enum Orientation
    {
        Unknown,
        Left,
        Right,
        Center,
        Top,
        Bottom
    }
}
