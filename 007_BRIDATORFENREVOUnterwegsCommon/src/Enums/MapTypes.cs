/*
 * None is 0, so an unset MapTypes value reads as None.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Enums
{
    public enum MapTypes
    {
        None,
        Standard,
        Satellite,
        Hybrid
    }
}
