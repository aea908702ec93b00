using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Provides compile-time access to some source-control and NuGet package metadata.
/// </summary>
[GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.4.220.64166")]
[ExcludeFromCodeCoverage]
internal static class ThisAssembly {
    /// <summary>
    /// The full Git commit ID under which this build was produced, if available.
    /// </summary>
    internal const string GitCommitId = "84b74c9aa9b4d7f6ec2ff0f6017a3f37c464d485";

    /// <summary>
    /// The UTC date of the Git commit under which this build was produced, if available.
    /// </summary>
    internal static readonly DateTime GitCommitDate = new DateTime(638012655170000000L, DateTimeKind.Utc);
    /// <summary>
    /// The configuration of the build.
    /// </summary>
    internal const string AssemblyConfiguration = "Release";
    /// <summary>
    /// The assembly file version without the prerelease, build or revision components such as: 1.2.3.4
    /// </summary>
    internal const string AssemblyFileVersion = "1.7.1.3";

    /// <summary>
    /// The assembly informational version with source commit ID such as: 1.2.3-beta.2+coolbeef.
    /// </summary>
    internal const string AssemblyInformationalVersion = "1.7.1+84b74c9aa9";

    /// <summary>
    /// The name of the assembly such as: MyLibrary
    /// </summary>
    internal const string AssemblyName = "BRIDATOR.FENREVO.CommonLibraries.ApiClient";

    /// <summary>
    /// The assembly title.
    /// </summary>
    internal const string AssemblyTitle = "BRIDATOR.FENREVO.CommonLibraries.ApiClient";

    /// <summary>
    /// The assembly version with major, minor and patch numbers only such as: 1.2.3.0.
    /// </summary>
    internal const string AssemblyVersion = "1.7.0.0";

    /// <summary>
    /// Gets a value indicating whether the build has a public release label.
    /// </summary>
    /// <value>
    ///   <see langword="true" /> for a public build; <see langword="false" /> otherwise.
    /// </value>
    internal const bool IsPublicRelease = true;

    /// <summary>
    /// Gets a value indicating whether the build has prerelease label.
    /// </summary>
    /// <value>
    ///   <see langword="true" /> for a prerelease build; <see langword="false" /> otherwise.
    /// </value>
    internal const bool IsPrerelease = false;

    /// <summary>
    /// The name of the root namespace such as: MyLibrary for the project MyLibrary.Signed
    /// </summary>
    internal const string RootNamespace = "BRIDATOR.FENREVO.CommonLibraries.ApiClient";
}
