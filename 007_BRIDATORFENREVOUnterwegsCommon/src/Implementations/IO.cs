using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    /// <summary>
    /// Static access to the file system wrappers for code that does not use the container.
    /// </summary>
    public static class IO
    {
        /// <summary>
        /// File access.
        /// </summary>
        public static IFile File { get; private set; }

        /// <summary>
        /// Path operations.
        /// </summary>
        public static IPath Path { get; private set; }

        /// <summary>
        /// Directory access.
        /// </summary>
        public static IDirectory Directory { get; private set; }

        /// <summary>
        /// Sets the wrappers used from now on.
        /// </summary>
        public static void Initialize(IFile file, IPath path, IDirectory directory)
        {
            File = file;
            Path = path;
            Directory = directory;
        }
    }
}
