namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    /// <summary>
    /// Entry point to the settings groups; the groups are reached through extension methods such
    /// as Global() and Onboarding().
    /// </summary>
    public interface ISettings
    {
    }
}
