/*
 * Holds one shared integer limit; being const, its 20 is compiled into each caller.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Constants
{
    public static class Constant
    {
        public const int MaxDestinationNameDisplayLength = 20;
    }
}
