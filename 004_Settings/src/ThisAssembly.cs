using System;
using System.CodeDom.Compiler;

/// <summary>
/// Gets information about the assembly.
/// </summary>
[GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.4.220.64166")]
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class ThisAssembly {
	/// <summary>
	/// The current Git commit ID (SHA-1) of this repo.
	/// </summary>
	internal const string GitCommitId = "9391a04206f0f306f1993cebb5fc42de16841ad4";

	/// <summary>
	/// The author date of the current commit.
	/// </summary>
	internal static readonly DateTime GitCommitDate = new DateTime(638012506310000000, DateTimeKind.Utc);

	/// <summary>
	/// The assembly configuration used to build this binary..
	/// </summary>
	internal const string AssemblyConfiguration = "Release";

	/// <summary>
	/// The assembly informational version.
	/// </summary>
	internal const string AssemblyInformationalVersion = "1.2.0+9391a04206";

	/// <summary>
	/// The full four-part version specified in source control.
	/// </summary>
	internal const string AssemblyVersion = "1.2.0.0";

	/// <summary>
	/// The assembly file version (usually AssemblyVersion with an increased build number).
	/// </summary>
	internal const string AssemblyFileVersion = "1.2.0.2";

	/// <summary>
	/// The assembly title.
	/// </summary>
	internal const string AssemblyTitle = "BRIDATOR.FENREVO.CommonLibraries.Settings";

	/// <summary>
	/// The root namespace for this project.
	/// </summary>
	internal const string RootNamespace = "BRIDATOR.FENREVO.CommonLibraries.Settings";

	/// <summary>
	/// The name of this assembly.
	/// </summary>
	internal const string AssemblyName = "BRIDATOR.FENREVO.CommonLibraries.Settings";

	/// <summary>
	/// A value indicating whether this release is a prerelease.
	/// </summary>
	internal const bool IsPrerelease = false;

	/// <summary>
	/// A value indicating whether this release is a public release.
	/// </summary>
	internal const bool IsPublicRelease = true;
}
