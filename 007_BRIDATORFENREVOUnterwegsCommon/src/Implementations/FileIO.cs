using System.IO;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    /// <summary>
    /// FileIO implementation over <see cref="System.IO.File"/>
    /// </summary>
    /// <seealso cref="BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.IFile" />
    public class FileIO : IFile
    {
        /// <inheritdoc />
        public void Copy(string sourceFileName, string destinationFileName, bool overwrite = true)
        {
            File.Copy(sourceFileName, destinationFileName, overwrite);
        }

        /// <inheritdoc />
        public void Delete(string path)
        {
            File.Delete(path);
        }

        /// <inheritdoc />
        public bool Exists(string path)
        {
            return File.Exists(path);
        }

        /// <inheritdoc />
        public FileStream OpenWrite(string path)
        {
            return File.OpenWrite(path);
        }

        /// <inheritdoc />
        public string ReadAllText(string path)
        {
            return File.ReadAllText(path);
        }
    }
}
