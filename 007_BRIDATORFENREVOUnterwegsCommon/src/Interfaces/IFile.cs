/*
 * Wraps file operations behind an interface; Copy overwrites an existing target unless overwrite
 * is passed as false.
 */
using System.IO;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    public interface IFile
    {
        void Copy(string sourceFileName, string destinationFileName, bool overwrite = true);

        void Delete(string path);

        bool Exists(string path);

        FileStream OpenWrite(string path);

        string ReadAllText(string path);
    }
}
