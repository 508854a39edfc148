/*
 * Runs the FrontHost executable under mono as a separate process in a throwaway terminal folder,
 * then checks what the updater assistant plugin logs and installs. The constructor copies the host
 * and assistant binaries into that folder. Each test adds payload folders under the assistant's
 * folder, and RunTerminal starts the host and returns its combined output for the asserts to
 * search. Dispose removes the folder afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests.UpdaterAssistant
{
    /// <summary>
    /// Each test lays out a terminal (FrontHost) with its Plugins folder in a temporary folder and
    /// starts the updater assistant plugin in it, as the README's start does.
    /// </summary>
    public sealed class UpdaterAssistantTests : IDisposable
    {
        /// <summary>
        /// Folder of the test assembly, where the host, the plugin binaries and the data folder are
        /// copied from; CodeBase is a URI, so LocalPath turns it into a file path.
        /// </summary>
        private static readonly string Bin = Path.GetDirectoryName(new Uri(typeof(UpdaterAssistantTests).Assembly.CodeBase).LocalPath);
        /// <summary>
        /// A fresh GUID suffix gives each test its own terminal folder, so tests never see each
        /// other's payloads.
        /// </summary>
        private readonly string terminal = Path.Combine(Path.GetTempPath(), "FrontHostTest" + Guid.NewGuid().ToString("N"));
        private readonly string assistant;

        public UpdaterAssistantTests()
        {
            assistant = Directory.CreateDirectory(Path.Combine(terminal, "Plugins", "UpdaterAssistant")).FullName;
            foreach (var file in new[] { "FrontHost.exe", "Brarovo.Front.Api.dll", "jalneLio.Common.dll" })
                File.Copy(Path.Combine(Bin, file), Path.Combine(terminal, file));
            File.Copy(Path.Combine(Bin, "Brarovo.Front.Api.UpdaterAssistant.dll"), Path.Combine(assistant, "Brarovo.Front.Api.UpdaterAssistant.dll"));
        }

        public void Dispose() => Directory.Delete(terminal, true);

        [Fact]
        public void InstallsTheExamplePayloadOverTheOldVersionAndShutsDown()
        {
            // The payload folder name without its API suffix names the install target, so
            // Brarovo.Front.Api.Updater.V8Preview3 lands in Plugins/Brarovo.Front.Api.Updater.
            var payload = Directory.CreateDirectory(Path.Combine(assistant, "Brarovo.Front.Api.Updater.V8Preview3")).FullName;
            foreach (var file in Directory.GetFiles(Path.Combine(Bin, "data", "Brarovo.Front.Api.Updater.V8Preview3")))
                File.Copy(file, Path.Combine(payload, Path.GetFileName(file)));
            File.Copy(Path.Combine(Bin, "Brarovo.Front.Api.Updater.dll"), Path.Combine(payload, "Brarovo.Front.Api.Updater.dll"));
            var installed = Directory.CreateDirectory(Path.Combine(terminal, "Plugins", "Brarovo.Front.Api.Updater")).FullName;
            // A stale file in the installed folder; its removal shows the install replaces the
            // folder rather than merging into it.
            File.WriteAllText(Path.Combine(installed, "old.dll"), "");

            var log = RunTerminal();

            Assert.Contains("version 8.2.61 installed", log);
            Assert.Contains("Shutdown requested.", log);
            Assert.True(File.Exists(Path.Combine(installed, "Brarovo.Front.Api.Updater.dll")));
            Assert.True(File.Exists(Path.Combine(installed, "Brarovo.Front.Api.Updater.nuspec")));
            Assert.False(File.Exists(Path.Combine(installed, "old.dll")));
        }

        [Fact]
        public void WithoutPayloadLogsNotFoundAndShutsDown()
        {
            var log = RunTerminal();

            Assert.Contains("Payload for update is not found.", log);
            Assert.Contains("Shutdown requested.", log);
        }

        [Fact]
        public void MalformedManifestIsLogged()
        {
            // A manifest cut off mid-element cannot be parsed, so the load failure is logged and
            // the folder is not counted as a payload.
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(assistant, "Broken.V8")).FullName, "manifest.xml"), "<Manifest><FileName>");

            var log = RunTerminal();

            Assert.Contains("Failed to load payload manifest", log);
            Assert.Contains("Payload for update is not found.", log);
        }

        [Fact]
        public void LoadsTheHighestPayloadOfASupportedApi()
        {
            AddPayload("Plugin.V9", "V9");
            AddPayload("Plugin.V8Preview3", "V8Preview3");
            // Of V9, V8Preview3 and V8 the host picks Plugin.V8, so V9 counts as unsupported and
            // V8 ranks above V8Preview3.
            AddPayload("Plugin.V8", "V8");

            var log = RunTerminal();

            // The trailing newline makes the match cover the whole path rather than a prefix of a
            // longer one.
            Assert.Contains("Payload for update: " + Path.Combine(assistant, "Plugin.V8") + Environment.NewLine, log);
            Assert.True(Directory.Exists(Path.Combine(terminal, "Plugins", "Plugin")));
        }

        [Fact]
        public void PayloadWithoutItsStartupFileDiscardsAllPayloads()
        {
            AddPayload("Plugin.V8", "V8");
            // This manifest names a startup file absent from its folder, which rejects every
            // payload, the valid Plugin.V8 included.
            AddPayload("Other.V8Preview3", "V8Preview3", "Missing.dll");

            var log = RunTerminal();

            Assert.Contains("Missing.dll", log);
            Assert.Contains("Payload for update is not found.", log);
            Assert.False(Directory.Exists(Path.Combine(terminal, "Plugins", "Plugin")));
        }

        private void AddPayload(string folder, string api, string startupFile = "Brarovo.Front.Api.Updater.dll")
        {
            var payload = Directory.CreateDirectory(Path.Combine(assistant, folder)).FullName;
            // The manifest names the startup file and API version; the default startup file is the
            // one copied next to it, so the payload is complete unless a test overrides it.
            File.WriteAllText(Path.Combine(payload, "manifest.xml"), $"<Manifest><FileName>{startupFile}</FileName><ApiVersion>{api}</ApiVersion></Manifest>");
            File.Copy(Path.Combine(Bin, "Brarovo.Front.Api.Updater.dll"), Path.Combine(payload, "Brarovo.Front.Api.Updater.dll"));
        }

        private string RunTerminal()
        {
            var start = new ProcessStartInfo("mono", $"FrontHost.exe \"{Path.Combine(assistant, "Brarovo.Front.Api.UpdaterAssistant.dll")}\"")
            {
                WorkingDirectory = terminal,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (var process = Process.Start(start))
            {
                // Standard error is drained in the background while standard output is read, so a
                // full pipe cannot stall the child.
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000));
                // Exit code zero is expected even where nothing gets installed.
                Assert.Equal(0, process.ExitCode);
                return output + error.Result;
            }
        }
    }
}
