/// <summary>
/// Holds assembly metadata as compile-time constants, namely the configuration, the version
/// strings, the names, the commit id and a UTC commit timestamp built from ticks. It also defines a
/// small caller class whose single method runs the community toolkit's Init.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.4.220.64166")]
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
    internal const string AssemblyConfiguration = "Release";
    internal const string AssemblyFileVersion = "1.63.7.47678";
    internal const string AssemblyInformationalVersion = "1.63.7+3eba4a951a";
    internal const string AssemblyName = "BRIDATOR.FENREVO.Unterwegs.DirectionModule";
    internal const string AssemblyTitle = "BRIDATOR.FENREVO.Unterwegs.DirectionModule";
    internal const string AssemblyVersion = "1.63.0.0";
    internal const string GitCommitId = "3eba4a951a34efdb0ea1632b5c94cb08be2369d1";
    internal const bool IsPrerelease = false;
    internal const bool IsPublicRelease = false;
    internal const string RootNamespace = "BRIDATOR.FENREVO.Unterwegs.DirectionModule";
    internal static readonly global::System.DateTime GitCommitDate = new global::System.DateTime(638718476450000000L, global::System.DateTimeKind.Utc);
}

namespace Xamarin.CommunityToolkit.Initializer
{
    using global::System.Runtime.InteropServices;

    internal sealed class XCTInitCaller
    {
        /// <summary>
        /// Constructing the class does no initialization, so toolkit setup happens only when this
        /// method is called explicitly.
        /// </summary>
        public void CallInit()
        {
            Xamarin.CommunityToolkit.Helpers.XCT.Init();
        }
    }
}
