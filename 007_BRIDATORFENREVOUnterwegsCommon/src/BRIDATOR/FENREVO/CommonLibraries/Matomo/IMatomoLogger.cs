using System;

namespace BRIDATOR.FENREVO.CommonLibraries.Matomo
{
    /// <summary>
    /// Receives the messages of the Matomo library.
    /// </summary>
    public interface IMatomoLogger
    {
        /// <summary>
        /// Writes a debug message.
        /// </summary>
        void Debug(string message, Exception ex = null);

        /// <summary>
        /// Writes an error message.
        /// </summary>
        void Error(string message, Exception ex = null);
    }
}
