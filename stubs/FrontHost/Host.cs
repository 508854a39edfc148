// Stand-in for the POS terminal, the host program that loads plugins (it can't be had here).
// It plays the terminal's part and no more: it fills PluginContext with plain services (log to
// the console, notifications it raises, operations and integration over in-memory data and a data
// folder), creates the plugin named on the command line and disposes it on shutdown.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Brarovo.Front.Api;
using Brarovo.Front.Api.Attributes;
using Brarovo.Front.Api.UI;
using jalneLio.Common.Logging;

namespace FrontHost
{
	public static class Program
	{
		/// <summary>
		/// FrontHost.exe &lt;plugin assembly&gt;: runs the plugin until it asks to shut down or Ctrl+C.
		/// With a delivery script (see DeliveryScript), it plays the script's delivery work and then shuts down.
		/// </summary>
		public static int Main(string[] args)
		{
			if (args.Length != 1 && args.Length != 2)
			{
				Console.Error.WriteLine("usage: FrontHost.exe <plugin assembly> [delivery script]");
				return 2;
			}
			var host = new Host(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PluginData"));
			if (args.Length == 2)
			{
				var script = new DeliveryScript(host, args[1]);
				host.Started += () => new Thread(() =>
				{
					script.Play();
					host.RequestShutdown("delivery script played");
				}).Start();
			}
			Console.CancelKeyPress += (sender, e) =>
			{
				e.Cancel = true;
				host.RequestShutdown("Ctrl+C");
			};
			return host.Run(args[0]);
		}
	}

	/// <summary>
	/// The terminal's services for one plugin, and the plugin's life: create, run, dispose.
	/// </summary>
	public sealed class Host : IServiceProvider
	{
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(Host));
		private readonly ManualResetEventSlim shutdownRequested = new ManualResetEventSlim();

		public Host(string dataDirectory)
		{
			Operations = new HostOperations();
			Integration = new HostIntegration(dataDirectory, Screen);
		}

		/// <summary>
		/// Raised once the plugin is created.
		/// </summary>
		public event Action Started;

		public HostNotifications Notifications { get; } = new HostNotifications();
		public HostOperations Operations { get; }
		public HostIntegration Integration { get; }

		/// <summary>
		/// The terminal's screen and receipt printer, handed to plugin callbacks.
		/// </summary>
		public TerminalScreen Screen { get; } = new TerminalScreen();

		/// <summary>
		/// Loads the plugin assembly, creates its plugin through its public constructor and keeps it
		/// until it (or the user) asks the host to shut down; then disposes it.
		/// </summary>
		public int Run(string pluginAssemblyPath)
		{
			var assembly = Assembly.LoadFrom(Path.GetFullPath(pluginAssemblyPath));
			var pluginType = assembly.GetExportedTypes().SingleOrDefault(t => typeof(IFrontPlugin).IsAssignableFrom(t) && !t.IsAbstract);
			if (pluginType == null)
			{
				Log.Error("No plugin in " + pluginAssemblyPath);
				return 1;
			}

			Initialize(pluginType);
			Log.Info("Starting plugin " + pluginType.FullName);
			var plugin = (IFrontPlugin)Activator.CreateInstance(pluginType);
			Started?.Invoke();
			shutdownRequested.Wait();
			plugin.Dispose();
			Log.Info("Plugin " + pluginType.FullName + " stopped.");
			return 0;
		}

		/// <summary>
		/// Fills PluginContext with this host's services for the plugin of the given type.
		/// </summary>
		public void Initialize(Type pluginType)
		{
			Operations.LicenseModuleId = pluginType.GetCustomAttribute<PluginLicenseModuleIdAttribute>()?.ModuleId;
			Integration.PluginName = pluginType.Assembly.GetName().Name;
			PluginContext.Initialize(DaldeZaLogManager.GetLogger(pluginType), Operations, Notifications, Integration, this, RequestShutdown);
		}

		/// <summary>
		/// Only signals: the plugin may ask from its own worker, which its Dispose waits for.
		/// </summary>
		public void RequestShutdown(string reason)
		{
			Log.Info("Shutdown requested" + (reason == null ? "." : ": " + reason));
			shutdownRequested.Set();
		}

		/// <summary>
		/// The host services a plugin gets through PluginContext.Services.
		/// </summary>
		public object GetService(Type serviceType)
		{
			return serviceType.IsInstanceOfType(Operations) ? Operations : null;
		}
	}

	/// <summary>
	/// The terminal's screen and receipt printer: what plugins show or print goes to the console.
	/// </summary>
	public sealed class TerminalScreen : MarshalByRefObject, IViewManager, IReceiptPrinter
	{
	}
}
