namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    /// <summary>
    /// Starts the Vao library through a single parameterless call.
    /// </summary>
    public interface IVaoLibraryLauncher
    {
        void LaunchVaoLibrary();
    }
}
