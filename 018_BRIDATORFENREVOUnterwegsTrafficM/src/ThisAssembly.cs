using System;
using System.Reflection;

/// <summary>
/// Provides access to the constants used when this project was built.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("Nerdbank.GitVersioning.Tasks", "3.4.220.64166")]
#pragma warning disable CS0436
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static partial class ThisAssembly
{
    internal const string AssemblyConfiguration = "Release";
    internal const string AssemblyFileVersion = "1.63.7.47678";
    internal const string AssemblyInformationalVersion = "1.63.7+3eba4a951a";
    internal const string AssemblyName = "BRIDATOR.FENREVO.Unterwegs.TrafficModule";
    internal const string AssemblyTitle = "BRIDATOR.FENREVO.Unterwegs.TrafficModule";
    internal const string AssemblyVersion = "1.63.0.0";
    internal const string GitCommitId = "3eba4a951a34efdb0ea1632b5c94cb08be2369d1";
    internal const bool IsPrerelease = false;
    internal const bool IsPublicRelease = false;
    internal const string RootNamespace = "BRIDATOR.FENREVO.Unterwegs.TrafficModule";
    internal static readonly System.DateTime GitCommitDate = new System.DateTime(638718476450000000L, System.DateTimeKind.Utc);
}
