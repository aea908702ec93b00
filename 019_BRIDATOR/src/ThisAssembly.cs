using System;

[System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.4.220.64166")]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static partial class ThisAssembly
{
    internal const string AssemblyVersion = "1.63.0.0";
    internal const string AssemblyFileVersion = "1.63.7.47678";
    internal const string AssemblyInformationalVersion = "1.63.7+3eba4a951a";
    internal const string AssemblyTitle = "BRIDATOR.FENREVO.Unterwegs.WebCamModule";
    internal const string RootNamespace = "BRIDATOR.FENREVO.Unterwegs.WebCamModule";

    internal const string GitCommitId = "3eba4a951a34efdb0ea1632b5c94cb08be2369d1";
    internal static readonly DateTime GitCommitDate = new DateTime(638718476450000000L, DateTimeKind.Utc);

    internal const string AssemblyName = "BRIDATOR.FENREVO.Unterwegs.WebCamModule";
    internal const string AssemblyConfiguration = "Release";

    internal const bool IsPrerelease = false;
    internal const bool IsPublicRelease = false;
}
