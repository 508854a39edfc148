using System;
using System.Runtime.CompilerServices;

namespace Tests
{
    /// <summary>
    /// The test host's preload (serial.runsettings, for 018's serial tests; a path relative to tests/)
    /// is loaded as the host starts. Taken out of the environment as the tests load, it reaches no child
    /// process: the C# compiler CodeDom starts elsewhere for each Razor template (002) reports the
    /// loader's warning about a preload it cannot find as a compile error.
    /// </summary>
    internal static class TestHostPreload
    {
        [ModuleInitializer]
        internal static void KeepFromChildProcesses() => Environment.SetEnvironmentVariable("LD_PRELOAD", null);
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// The attribute C# looks for to run a method as the module loads (net48 lacks it).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
