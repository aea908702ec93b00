namespace BRIDATOR.FENREVO.Unterwegs.Common.Enums
{
    /// <summary>
    /// Direction of a road section; Both is 0, so unset values read as Both.
    /// </summary>
    public enum RoadDirection
    {
        Both,
        Main,
        Counter
    }
}
