/*
 * Checks that SelfUpdate.Execute, called with a token that is already cancelled, returns false,
 * leaves the installed plugin file as it was and leaves no .update folder beside it.
 */
using System;
using System.IO;
using System.Threading;
using Brarovo.Front.Api.Updater;
using FrontHost;
using Xunit;

namespace Tests.Updater
{
    public class SelfUpdateTests
    {
        [Fact]
        public void CancelledUpdateKeepsTheInstalledVersion()
        {
            var plugins = Path.Combine(Path.GetTempPath(), "Plugins" + Guid.NewGuid().ToString("N"));
            var payload = Directory.CreateDirectory(Path.Combine(plugins, "UpdaterAssistant", "Plugin.V8")).FullName;
            File.WriteAllText(Path.Combine(payload, "Plugin.dll"), "new");
            var installed = Directory.CreateDirectory(Path.Combine(plugins, "Plugin")).FullName;
            File.WriteAllText(Path.Combine(installed, "Plugin.dll"), "old");
            // The host is initialized over the temporary Plugins folder before Execute runs.
            new Host(plugins).Initialize(typeof(SelfUpdateTests));
            try
            {
                Assert.False(UpdaterPlugin.SelfUpdate.Execute("Test", payload, "Plugin", new CancellationToken(true)));

                Assert.Equal("old", File.ReadAllText(Path.Combine(installed, "Plugin.dll")));
                Assert.False(Directory.Exists(installed + ".update"));
            }
            finally
            {
                // Removes the temporary tree whatever the asserts find.
                Directory.Delete(plugins, true);
            }
        }
    }
}
