using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Proxy
{
    /// <summary>
    /// Writes through the logging library's <see cref="Logger"/>, i.e. through Serilog's global logger.
    /// </summary>
    public class LoggerProxy : Logger, ILoggerProxy
    {
    }
}
