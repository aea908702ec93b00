using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using Prism.Ioc;

namespace BRIDATOR.FENREVO.Unterwegs.SettingsModule
{
    /// <summary>
    /// Logging for code that has no injected logger, such as page constructors.
    /// </summary>
    internal static class LogHelper
    {
        /// <summary>
        /// Writes an error message to the application's logger.
        /// </summary>
        public static void Error(string message)
        {
            ContainerLocator.Container.Resolve<ILoggerProxy>().Error(message);
        }
    }
}
