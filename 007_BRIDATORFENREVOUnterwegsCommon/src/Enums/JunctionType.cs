/*
 * Undefined is 0 and the default; Other is 5, the last value.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Enums
{
    public enum JunctionType
    {
        Undefined,
        Node,
        Junction,
        HalfJunction,
        DrivingConnection,
        Other
    }
}
