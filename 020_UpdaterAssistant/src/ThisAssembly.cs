using System;

/// <summary>
/// Provides information that is specific to this assembly, such as the git commit used to build it.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("Nerdbank.GitVersioning.Tasks", "3.5.107.25444")]
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
internal static class ThisAssembly
{
    /// <summary>
    /// The version specified in the source code.
    /// </summary>
    internal const string AssemblyInformationalVersion = "8.2.61+ddcab5509f";

    /// <summary>
    /// The file version used when compiling this assembly.
    /// </summary>
    internal const string AssemblyFileVersion = "8.2.61.56778";

    /// <summary>
    /// The 2 part assembly version (used as a prefix in a 4 part <see cref="AssemblyVersion"/> value).
    /// </summary>
    internal const string AssemblyVersion = "8.2.0.0";

    /// <summary>
    /// Gets the git commit ID for the commit that this assembly was built from.
    /// </summary>
    internal const string GitCommitId = "ddcab5509f9f6499eaa740a25443d05b08132b79";

    /// <summary>
    /// Gets the configuration of this build (e.g. Debug or Release).
    /// </summary>
    internal const string AssemblyConfiguration = "Release";

    /// <summary>
    /// Gets a value indicating whether this was built in a public build (e.g. CI build).
    /// </summary>
    internal const bool IsPublicRelease = true;

    /// <summary>
    /// Gets a value indicating whether this is a prerelease build.
    /// </summary>
    internal const bool IsPrerelease = false;

    /// <summary>
    /// Gets the timestamp for the HEAD commit used to build this assembly.
    /// </summary>
    internal static readonly DateTime GitCommitDate = new DateTime(638498064370000000L, DateTimeKind.Utc);

    /// <summary>
    /// Gets the root namespace for this project.
    /// </summary>
    internal const string RootNamespace = "Brarovo.Front.Api.UpdaterAssistant";

    /// <summary>
    /// Gets the value of the AssemblyName MSbuild.
    /// </summary>
    internal const string AssemblyName = "Brarovo.Front.Api.UpdaterAssistant";

    /// <summary>
    /// Gets the value of the AssemblyTitle MSbuild.
    /// </summary>
    internal const string AssemblyTitle = "Brarovo.Front.Api.UpdaterAssistant";

}
