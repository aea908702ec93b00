using System;

/// <summary>Provides compile-time version and source information.</summary>
#if !ThisAssemblyPublicAccessor
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Nerdbank.GitVersioning.Tasks", "3.4.220.64166")]
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
#endif
internal static class ThisAssembly {
    internal const string AssemblyConfiguration = "Release";
    internal const string AssemblyFileVersion = "1.63.7.47678";
    internal const string AssemblyInformationalVersion = "1.63.7+3eba4a951a";
    internal const string AssemblyName = "BRIDATOR.FENREVO.Unterwegs.DestinationsModule";
    internal const string AssemblyTitle = "BRIDATOR.FENREVO.Unterwegs.DestinationsModule";
    internal const string AssemblyVersion = "1.63.0.0";
    /// <summary>The git commit ID for the most recent commit to affect this source code, if available.</summary>
    internal const string GitCommitId = "3eba4a951a34efdb0ea1632b5c94cb08be2369d1";
    internal const bool IsPrerelease = false;
    internal const bool IsPublicRelease = false;
    internal const string RootNamespace = "BRIDATOR.FENREVO.Unterwegs.DestinationsModule";
    /// <summary>The date of the most recent commit to affect this source code.</summary>
    internal static readonly System.DateTime GitCommitDate = new System.DateTime(638718476450000000L, System.DateTimeKind.Utc);
}
