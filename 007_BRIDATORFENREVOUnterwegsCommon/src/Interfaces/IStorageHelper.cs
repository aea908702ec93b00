namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    /// <summary>
    /// Exposes the application folder path and the database file path.
    /// </summary>
    public interface IStorageHelper
    {
        string ApplicationFolderPath { get; }

        string DatabasePath { get; }
    }
}
