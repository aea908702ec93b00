namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    /// <summary>
    /// Supplies the app version, current notification id and Vao version as strings.
    /// </summary>
    public interface IAppInfoProvider
    {
        string GetCurrentAppVersion();

        string GetCurrentNotificationId();

        string GetCurrentVaoVersion();
    }
}
