namespace BRIDATOR.FENREVO.CommonLibraries.Logging
{
    /// <summary>
    /// Same wrapper, but each event carries SourceContext set to the TCategoryName type, which
    /// fills the &lt;...&gt; part of the output template.
    /// </summary>
    public class Logger<TCategoryName> : Logger, ILogger<TCategoryName>
    {
        public Logger() : base()
        {
            // Replaces the base field set during base(); it reads Serilog.Log at construction, so
            // it too must run after SetupLogging.
            _log = Serilog.Log.ForContext<TCategoryName>();
        }
    }
}
