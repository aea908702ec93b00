namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    /// <summary>
    /// Reports the device manufacturer name as a read-only string.
    /// </summary>
    public interface IOperatingSystemInfo
    {
        string Manufacturer { get; }
    }
}
