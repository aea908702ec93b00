/*
 * Holds build metadata for this assembly as internal constants, such as version strings,
 * configuration, name and source-control identifiers, readable only from code in this assembly.
 */
namespace BRIDATOR.FENREVO.Unterwegs.DevelopmentModule;

[global::System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.4.220.64166"), global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
    internal const string AssemblyConfiguration = "Release";
    internal const string AssemblyFileVersion = "1.63.7.47678";
    internal const string AssemblyInformationalVersion = "1.63.7+3eba4a951a";
    internal const string AssemblyName = "BRIDATOR.FENREVO.Unterwegs.DevelopmentModule";
    internal const string AssemblyTitle = "BRIDATOR.FENREVO.Unterwegs.DevelopmentModule";
    internal const string AssemblyVersion = "1.63.0.0";
    internal const string GitCommitId = "3eba4a951a34efdb0ea1632b5c94cb08be2369d1";
    /// <summary>
    /// Unlike the other members this is static readonly, because a DateTime cannot be a const; it
    /// is built from a tick count and marked as UTC.
    /// </summary>
    internal static readonly global::System.DateTime GitCommitDate = new global::System.DateTime(638718476450000000, global::System.DateTimeKind.Utc);
    internal const bool IsPrerelease = false;
    internal const bool IsPublicRelease = false;
    internal const string RootNamespace = "BRIDATOR.FENREVO.Unterwegs.DevelopmentModule";
}
