using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace Brarovo.Front.Api.Updater
{
	/// <summary>
	/// The updater that an update payload carries in its own assembly. The updater assistant
	/// plugin finds the payload, loads it and calls <see cref="SelfUpdate.Execute"/>.
	/// </summary>
	public static class UpdaterPlugin
	{
		public static class SelfUpdate
		{
			/// <summary>
			/// Installs the payload found at <paramref name="root"/> as the plugin
			/// <paramref name="baseName"/>: the plugin's folder sits in the terminal's plugins folder,
			/// the one that holds the assistant's folder, which holds the payload. The payload is
			/// copied beside the plugin's folder first and swapped in only when complete, so a
			/// cancelled or failed update leaves the installed version as it was. Each outcome is
			/// reported to the host's log under <paramref name="endpoint"/>.
			/// </summary>
			/// <returns>Whether the payload was installed.</returns>
			public static bool Execute(string endpoint, string root, string baseName, CancellationToken cancellationToken)
			{
				var pluginsDir = Path.GetDirectoryName(Path.GetDirectoryName(Path.GetFullPath(root)));
				var target = Path.Combine(pluginsDir, baseName);
				var staging = target + ".update";
				var previous = target + ".previous";
				try
				{
					DeleteIfExists(staging);
					CopyTree(root, staging, cancellationToken);
					cancellationToken.ThrowIfCancellationRequested();

					DeleteIfExists(previous);
					if (Directory.Exists(target))
						Directory.Move(target, previous);
					Directory.Move(staging, target);
					DeleteIfExists(previous);

					PluginContext.Log.InfoFormat("{0}: plugin {1} version {2} installed to {3}.", endpoint, baseName, GetVersion(root), target);
					return true;
				}
				catch (OperationCanceledException)
				{
					PluginContext.Log.WarnFormat("{0}: update of plugin {1} cancelled; the installed version stays.", endpoint, baseName);
				}
				catch (Exception ex)
				{
					PluginContext.Log.Error(endpoint + ": update of plugin " + baseName + " failed; the installed version stays.", ex);
				}

				if (!Directory.Exists(target) && Directory.Exists(previous))
					Directory.Move(previous, target);
				DeleteIfExists(staging);
				return false;
			}

			private static void CopyTree(string source, string destination, CancellationToken cancellationToken)
			{
				Directory.CreateDirectory(destination);
				foreach (var file in Directory.EnumerateFiles(source))
				{
					cancellationToken.ThrowIfCancellationRequested();
					File.Copy(file, Path.Combine(destination, Path.GetFileName(file)));
				}
				foreach (var dir in Directory.EnumerateDirectories(source))
					CopyTree(dir, Path.Combine(destination, Path.GetFileName(dir)), cancellationToken);
			}

			private static void DeleteIfExists(string dir)
			{
				if (Directory.Exists(dir))
					Directory.Delete(dir, true);
			}

			/// <summary>
			/// The package version from the payload's .nuspec, if it has one.
			/// </summary>
			private static string GetVersion(string root)
			{
				var nuspec = Directory.EnumerateFiles(root, "*.nuspec").FirstOrDefault();
				return nuspec == null
					? "unknown"
					: XDocument.Load(nuspec).Descendants().FirstOrDefault(e => e.Name.LocalName == "version")?.Value ?? "unknown";
			}
		}
	}
}
