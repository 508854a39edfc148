/*
 * Runs a pending update as a plugin: when the plugin is constructed, a background task picks the
 * payload subfolder with the highest API version the host supports. It then lets that folder's
 * assemblies resolve, preloads the payload's startup assembly and passes control to the
 * self-update routine along with a callback endpoint. Whatever the outcome, the task logs it and
 * asks the plugin context to shut down. Dispose cancels a still-running task only after a delay
 * and waits for it to end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Xml.XPath;
using Brarovo.Front.Api.Attributes;
using Brarovo.Front.Api.Updater;

namespace Brarovo.Front.Api.UpdaterAssistant
{
	[PluginLicenseModuleId( PluginLicenseModuleId )]
	public class UpdaterAssistant : IFrontPlugin, IDisposable
	{
		private const int PluginLicenseModuleId = 21035101;
		private const string ApplyUpdateCallbackOperationEndpoint = "UpdaterAssistant/ApplyUpdateCallback";
		/// <summary>
		/// Dispose gives a running update this long to finish on its own before its token is
		/// cancelled.
		/// </summary>
		private static readonly TimeSpan UpdateShutdownTimeout = TimeSpan.FromSeconds(5);
		/// <summary>
		/// Payload subfolders are searched directly below this assembly's own folder.
		/// </summary>
		private static readonly string WorkingDir = Path.GetDirectoryName(typeof(UpdaterAssistant).Assembly.Location);
		private readonly Task updateWorker;
		private readonly CancellationTokenSource ctsUpdateTerminator = new CancellationTokenSource();

		public UpdaterAssistant()
		{
			// The update starts as soon as the plugin is constructed, and Dispose shares the token
			// source to stop it.
			updateWorker = Task.Run(() => ProcessUpdate(ctsUpdateTerminator.Token));
		}

		private void ProcessUpdate(CancellationToken token)
		{
			try
			{
				// A null result covers both "no payload" and a manifest error that GetPayloadInfo
				// already logged, so both end in the "not found" log below; any
				// FileNotFoundException from later steps lands there too.
				var payloadInfo = GetPayloadInfo() ?? throw new FileNotFoundException();

				PluginContext.Log.Info("Payload for update: " + payloadInfo.Root);

				// The resolver must be in place before the startup assembly loads, so that its
				// dependencies can be found in the payload root.
				EnableAssemblyResolution(payloadInfo.Root);

				// We force load probing plugin assembly before prohibiting other assemblies from loading.
				// This is necessary to prevent the re-initialization of assemblies' static boolean fields. This can happen, for example, in the IntegrationService.cs class.
				Assembly.LoadFrom(payloadInfo.StartupPath);

				InvokePayload(payloadInfo, token);
			}
			catch (FileNotFoundException)
			{
				PluginContext.Log.Info("Payload for update is not found.");
			}
			catch (Exception ex)
			{
				// After flattening, the logged exception is the first inner exception when there
				// is one.
				if (ex is AggregateException aggregateException)
					ex = aggregateException.Flatten();

				PluginContext.Log.Error("Update process failed:", ex.InnerException ?? ex);
			}

			// Reached after success, a missing payload or a failure alike.
			PluginContext.Shutdown(null);
		}

		private sealed class PayloadInfo
		{
			public string BaseName { get; }
			public string Root { get; }
			public string StartupPath { get; }
			public string Api { get; }

			private PayloadInfo(FileInfo startupFile, string api)
			{
				if (startupFile == null)
					throw new ArgumentNullException(nameof(startupFile));

				Root = startupFile.DirectoryName;
				StartupPath = startupFile.FullName;
				Api = api ?? throw new ArgumentNullException(nameof(api));

				string folderName = startupFile.Directory?.Name ?? throw new InvalidOperationException("Invalid payload location: " + startupFile.FullName);

				// For example, folder "Plugin.V9" with Api "V9" gives BaseName "Plugin"; if the
				// mark is absent, the whole folder name is used.
				int apiMarkIndex = folderName.IndexOf("." + Api, StringComparison.OrdinalIgnoreCase);

				BaseName = apiMarkIndex < 0 ? folderName : folderName.Remove(apiMarkIndex);
			}

			public static PayloadInfo Create(string manifestPath)
			{
				var manifest = XDocument.Load(manifestPath);

				// FileName is taken relative to the manifest's own folder.
				string startupFilename = manifest.XPathSelectElement("Manifest/FileName")?.Value ?? throw new InvalidOperationException("Invalid plugin manifest: " + manifestPath);

				string pluginStartupFilename = Path.Combine(Path.GetDirectoryName(manifestPath), startupFilename);

				var startupFile = new FileInfo(pluginStartupFilename);
				if (!startupFile.Exists)
					throw new FileNotFoundException(pluginStartupFilename);

				return new PayloadInfo(startupFile, manifest.XPathSelectElement("Manifest/ApiVersion").Value);
			}
		}

		/// <summary>
		/// Invokes updated distribution as plugin by calling well-known API.
		/// This allows getting back the control and report about migration result.
		/// </summary>
		/// <param name="payload">Information about potential payload.</param>
		private static bool InvokePayload(PayloadInfo payload, CancellationToken cancellationToken)
		{
			// This workaround is a temporal safe-fix to handle unwanted nuspec extensions, probably symptoms of other bugs.
			var probablyCorruptNuspec = new DirectoryInfo(payload.Root).EnumerateFiles("*.nuspec_", SearchOption.TopDirectoryOnly).FirstOrDefault();
			// TrimEnd strips every trailing underscore, so "x.nuspec_" becomes "x.nuspec"; the
			// file is renamed only when that name is free, so no existing file is overwritten.
			string correctNuspecName = probablyCorruptNuspec?.FullName.TrimEnd('_');
			if (correctNuspecName != null && !File.Exists(correctNuspecName))
				probablyCorruptNuspec.MoveTo(correctNuspecName);

			return UpdaterPlugin.SelfUpdate.Execute(ApplyUpdateCallbackOperationEndpoint, payload.Root, payload.BaseName, cancellationToken);
		}

		public void Dispose()
		{
			if (!updateWorker.IsCompleted)
			{
				// Wait blocks until the worker ends, which can take longer than the timeout if the
				// worker doesn't stop on cancellation.
				ctsUpdateTerminator.CancelAfter(UpdateShutdownTimeout);
				updateWorker.Wait();
			}

			PluginContext.Log.Info("Shutdown.");
		}

		private static PayloadInfo GetPayloadInfo()
		{
			PayloadInfo result = null;

			try
			{
				var supportedApi = PluginContext.Integration.GetSupportedApiVersions(false);
				// Only manifest.xml files in immediate subfolders are read; one manifest that
				// throws aborts the whole query and leaves the result null. Adding "R" changes how
				// a version that is a prefix of another ranks: "V2R" outranks "V2.1R" because 'R'
				// sorts after '.'.
				result = Directory.EnumerateDirectories(WorkingDir, "*", SearchOption.TopDirectoryOnly)
				                    .SelectMany(dir => Directory.EnumerateFiles(dir, "manifest.xml"))
				                    .Select(PayloadInfo.Create)
				                    .Where(info => supportedApi.Contains(info.Api))
				                    .OrderByDescending(info => info.Api + "R", StringComparer.OrdinalIgnoreCase)
				                    .FirstOrDefault();
			}
			catch (Exception ex)
			{
				PluginContext.Log.Error("Failed to load payload manifest", ex);
			}

			return result;
		}
		
		private static void EnableAssemblyResolution(string probePath)
		{
			// Snapshot of the assemblies loaded when the hook is installed, keyed by full name;
			// later resolutions are added under the requested name.
			var asmCache = AppDomain.CurrentDomain.GetAssemblies().ToDictionary(assembly => assembly.FullName);
			
			AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
			{
				if (asmCache.TryGetValue(args.Name, out var asm))
					return asm;
				
				// Probing uses the simple name only, so a file of any version is considered.
				var asmName = new AssemblyName(args.Name);
				
				//probe for any version, assume that it is compatible
				string fileName = PathCandidates()
					.Select(dir => Path.Combine(dir, asmName.Name + ".dll"))
					.FirstOrDefault(File.Exists);

				if (fileName != null)
				{
					var asmCandidateName = AssemblyName.GetAssemblyName(fileName);
					// A file whose identity doesn't match the request is ignored, and the handler
					// returns null.
					if (AssemblyName.ReferenceMatchesDefinition(asmCandidateName, asmName))
					{
						asm = Assembly.Load(asmCandidateName);
						asmCache.Add(args.Name, asm);
						return asm;
					}
				}

				return null;

				// The requesting assembly's folder is tried first (this assembly's folder when the
				// requester is null or dynamic), then the payload root.
				IEnumerable<string> PathCandidates()
				{
					// Try to locate the one from our folder.
					string requestingAssemblyDir = Path.GetDirectoryName(
						args.RequestingAssembly != null && !args.RequestingAssembly.IsDynamic 
							? args.RequestingAssembly.Location 
							: Assembly.GetExecutingAssembly().Location);

					yield return requestingAssemblyDir;

					// Do the same in the payload location.
					yield return probePath;
				}
			};
		}
	}
}
