using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.CommonLibraries.Matomo;
using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    /// <summary>
    /// MatomoLoggerWrapper
    /// </summary>
    /// <seealso cref="BRIDATOR.FENREVO.CommonLibraries.Matomo.IMatomoLogger" />
    public class MatomoLoggerWrapper: IMatomoLogger
    {
        /// <summary>
        /// Holds the application logger that receives Matomo library messages.
        /// </summary>
        private ILogger _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="MatomoLoggerWrapper"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        public MatomoLoggerWrapper(ILogger logger)
        {
            _logger = logger;
        }

        /// <inheritdoc />
        public void Debug(string message, Exception ex = null)
        {
            // Passes the message and optional exception through unchanged, so Matomo debug output
            // follows the application's log level.
            _logger.Debug(message, ex);
        }

        /// <inheritdoc />
        public void Error(string message, Exception ex = null)
        {
            _logger.Error(message, ex);
        }
    }
}
