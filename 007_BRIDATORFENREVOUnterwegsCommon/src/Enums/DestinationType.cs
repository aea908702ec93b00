/*
 * Undefined is 0, so an unset DestinationType reads as Undefined.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Enums
{
    public enum DestinationType
    {
        Undefined,
        Junction,
        Location
    }
}
