namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    /// <summary>
    /// Read-only latitude and longitude of an item, as doubles.
    /// </summary>
    public interface ILocationHolder
    {
        double Latitude { get; }
        double Longitude { get; }
    }
}
