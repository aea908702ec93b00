/*
 * States are numbered 0 to 6 in declaration order; Unknown is 0 and so is the default value.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Enums
{
    public enum ApplicationMachineState
    {
        Unknown,
        InIdle,
        RefreshRequired,
        Initial,
        Offline,
        AllRoutes,
        RouteInfo
    }
}
