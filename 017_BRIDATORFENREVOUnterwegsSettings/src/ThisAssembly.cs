/// <summary>
/// Compile-time facts about this build (configuration, versions, name and source commit) that code
/// inside the assembly can read without reflection.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.4.220.64166")]
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
static class ThisAssembly {
	internal const string AssemblyConfiguration = "Release";
	internal const string AssemblyFileVersion = "1.63.7.47678";
	internal const string AssemblyInformationalVersion = "1.63.7+3eba4a951a";
	internal const string AssemblyName = "BRIDATOR.FENREVO.Unterwegs.SettingsModule";
	internal const string AssemblyTitle = "BRIDATOR.FENREVO.Unterwegs.SettingsModule";
	/// <summary>
	/// Only major and minor vary here; the file version above carries all four parts.
	/// </summary>
	internal const string AssemblyVersion = "1.63.0.0";
	internal const string GitCommitId = "3eba4a951a34efdb0ea1632b5c94cb08be2369d1";
	internal const bool IsPrerelease = false;
	internal const bool IsPublicRelease = false;
	internal const string RootNamespace = "BRIDATOR.FENREVO.Unterwegs.SettingsModule";
	/// <summary>
	/// DateTime cannot be a C# const, so this is static readonly; the argument is a UTC tick count.
	/// </summary>
	internal static readonly global::System.DateTime GitCommitDate = new global::System.DateTime(638718476450000000L, global::System.DateTimeKind.Utc);
}
