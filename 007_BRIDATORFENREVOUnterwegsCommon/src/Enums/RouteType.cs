namespace BRIDATOR.FENREVO.Unterwegs.Common.Enums
{
    /// <summary>
    /// Kinds of route; Undefined is 0, the default for an unset value.
    /// </summary>
    public enum RouteType
    {
        Undefined,
        LocationBased,
        JunctionBased,
        Car,
        Notification
    }
}
