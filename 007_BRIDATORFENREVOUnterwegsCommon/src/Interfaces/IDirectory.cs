/*
 * Wraps directory creation, existence checks and pattern-based file listing behind an interface.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    public interface IDirectory
    {
        void CreateDirectory(string path);

        bool Exists(string path);

        string[] GetFiles(string path, string searchPattern);
    }
}
