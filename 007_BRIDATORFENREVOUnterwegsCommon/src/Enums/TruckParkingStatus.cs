namespace BRIDATOR.FENREVO.Unterwegs.Common.Enums
{
    /// <summary>
    /// Truck parking occupancy; Unknown, value 0, is the default when no status is set.
    /// </summary>
    public enum TruckParkingStatus
    {
        Unknown,
        Free,
        Occupied
    }
}
