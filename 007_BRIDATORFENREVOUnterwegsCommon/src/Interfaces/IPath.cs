/*
 * Wraps path operations: combining parts, splitting directory and file names, and getting the temp
 * directory.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    public interface IPath
    {
        string Combine(params string[] paths);

        string GetDirectoryName(string path);

        string GetFileName(string path);

        string GetTempDirectoryName();
    }
}
