using System.IO;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    /// <summary>
    /// DirectoryIO implementation over <see cref="System.IO.Directory"/>
    /// </summary>
    /// <seealso cref="BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.IDirectory" />
    public class DirectoryIO : IDirectory
    {
        /// <inheritdoc />
        public void CreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
        }

        /// <inheritdoc />
        public bool Exists(string path)
        {
            return Directory.Exists(path);
        }

        /// <inheritdoc />
        public string[] GetFiles(string path, string searchPattern)
        {
            return Directory.GetFiles(path, searchPattern);
        }
    }
}
