using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

[GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.4.220.64166")]
[ExcludeFromCodeCoverage]
internal static partial class ThisAssembly
{
    /// <summary>
    /// The version of the assembly as computed from version.json and other context discovered by Nerdbank.GitVersioning.Tasks.
    /// </summary>
    internal const string AssemblyFileVersion = "1.63.7.47678";

    /// <summary>
    /// The version of the assembly as computed from version.json and other context discovered by Nerdbank.GitVersioning.Tasks.
    /// </summary>
    internal const string AssemblyInformationalVersion = "1.63.7+3eba4a951a";

    /// <summary>
    /// The name of the assembly.
    /// </summary>
    internal const string AssemblyName = "BRIDATOR.FENREVO.Unterwegs.RestAreasModule";

    /// <summary>
    /// The title of the assembly. Not to be confused with invariant strings.
    /// </summary>
    internal const string AssemblyTitle = "BRIDATOR.FENREVO.Unterwegs.RestAreasModule";

    /// <summary>
    /// The version of the assembly.
    /// </summary>
    internal const string AssemblyVersion = "1.63.0.0";

    /// <summary>
    /// The build configuration in which the assembly was built.
    /// </summary>
    internal const string AssemblyConfiguration = "Release";

    /// <summary>
    /// The commit ID upon which this build was based.
    /// </summary>
    internal const string GitCommitId = "3eba4a951a34efdb0ea1632b5c94cb08be2369d1";

    /// <summary>
    /// The date of the commit upon which this build was based, if available.
    /// </summary>
    internal static readonly System.DateTime GitCommitDate = new DateTime(638718476450000000, DateTimeKind.Utc);

    /// <summary>
    /// Whether the build was produced from a prerelease version, per Nerdbank.GitVersioning.Tasks.
    /// </summary>
    internal const bool IsPrerelease = false;

    /// <summary>
    /// Whether the build was produced from a public release (would not have a pre-release suffix), per Nerdbank.GitVersioning.Tasks.
    /// </summary>
    internal const bool IsPublicRelease = false;

    /// <summary>
    /// The root namespace of this project in MSBuild, if defined.
    /// </summary>
    internal const string RootNamespace = "BRIDATOR.FENREVO.Unterwegs.RestAreasModule";
}
