namespace BRIDATOR.FENREVO.Unterwegs.Common.Enums
{
    /// <summary>
    /// Means of travel; Unknown is 0, the value an unset field holds.
    /// </summary>
    public enum TravelType
    {
        Unknown,
        Car,
        PublicTransport,
        Bicycle,
        Walk,
        Lorry
    }
}
