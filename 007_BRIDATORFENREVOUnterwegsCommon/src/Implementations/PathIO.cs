/*
 * Forwards each path call to System.IO.Path behind the IPath interface, so callers can substitute
 * the interface.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    /// <summary>
    /// PathIO implementation
    /// </summary>
    /// <seealso cref="BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.IPath" />
    public class PathIO : IPath
    {
        /// <inheritdoc />
        public string Combine(params string[] paths)
        {
            // A rooted later segment discards the earlier ones, so Combine("a", "/b") returns
            // "/b".
            return System.IO.Path.Combine(paths);
        }

        /// <inheritdoc />
        public string GetDirectoryName(string path)
        {
            return System.IO.Path.GetDirectoryName(path);
        }

        /// <inheritdoc />
        public string GetFileName(string path)
        {
            return System.IO.Path.GetFileName(path);
        }

        /// <inheritdoc />
        public string GetTempDirectoryName()
        {
            // Returns the temporary directory path, which ends with a directory separator.
            return System.IO.Path.GetTempPath();
        }
    }
}
