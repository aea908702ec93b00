namespace BRIDATOR.FENREVO.Unterwegs.Common.Enums
{
    /// <summary>
    /// Role of a point on a route; Undefined is value 0 and the default.
    /// </summary>
    public enum RoutePoint
    {
        Undefined,
        Origin,
        Destination,
        Any,
        MapDestination,
        MapEndpoint,
    }
}
