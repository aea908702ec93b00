using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System;

[GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.4.220.64166")]
[ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
    internal const string AssemblyConfiguration = "Release";
    internal const string AssemblyFileVersion = "1.1.4.46980";
    internal const string AssemblyInformationalVersion = "1.1.4+84b74c9aa9";
    internal const string AssemblyName = "BRIDATOR.FENREVO.CommonLibraries.Logging";
    internal const string AssemblyTitle = "BRIDATOR.FENREVO.CommonLibraries.Logging";
    internal const string AssemblyVersion = "1.1.0.0";
    internal const string GitCommitId = "84b74c9aa9b4d7f6ec2ff0f6017a3f37c464d485";
    internal static readonly DateTime GitCommitDate = new DateTime(638012655170000000, DateTimeKind.Utc);
    internal const bool IsPublicRelease = true;
    internal const bool IsPrerelease = false;
    internal const string RootNamespace = "BRIDATOR.FENREVO.CommonLibraries.Logging";
}
