namespace BRIDATOR.FENREVO.Unterwegs.Common.Enums
{
    /// <summary>
    /// Kinds of point of interest; MotorwayStation is value 0, the default.
    /// </summary>
    public enum PointOfInterestType
    {
        MotorwayStation,
        ChargingStation,
        TruckStop,
        Webcam,
    }
}
