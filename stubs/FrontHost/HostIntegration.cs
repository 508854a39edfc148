// Part of the POS terminal stand-in (see Host.cs): how plugins fit into the terminal (buttons,
// data folder, supported API versions).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brarovo.Front.Api;
using Brarovo.Front.Api.UI;

namespace FrontHost
{
	public sealed class HostIntegration : IPluginIntegrationService
	{
		/// <summary>
		/// The plugin API versions this terminal loads; obsolete ones only on request.
		/// </summary>
		private static readonly string[] ApiVersions = { "V8", "V8Preview3" };
		private static readonly string[] ObsoleteApiVersions = { "V7" };

		private readonly string dataDirectory;
		private readonly TerminalScreen screen;
		private readonly List<object> buttons = new List<object>();

		public HostIntegration(string dataDirectory, TerminalScreen screen)
		{
			this.dataDirectory = dataDirectory;
			this.screen = screen;
		}

		public string PluginName { get; set; }

		public IDisposable AddButton(Button button) => Add(button);
		public IDisposable AddButtonOnClosedOrderView(ButtonOnClosedOrderView button) => Add(button);
		public IDisposable AddButtonOnPastOrderView(ButtonOnPastOrderView button) => Add(button);

		/// <summary>
		/// The buttons plugins put on the terminal's forms.
		/// </summary>
		public IReadOnlyList<object> Buttons
		{
			get { lock (buttons) return buttons.ToList(); }
		}

		/// <summary>
		/// The user presses the main screen's button with this caption.
		/// </summary>
		public void PressButton(string caption)
		{
			Buttons.OfType<Button>().Single(b => b.Caption == caption).PerformAction(screen, screen);
		}

		public IReadOnlyCollection<string> GetSupportedApiVersions(bool includeObsolete)
		{
			return includeObsolete ? ApiVersions.Concat(ObsoleteApiVersions).ToArray() : ApiVersions;
		}

		public string GetDataStorageDirectoryPath()
		{
			return Directory.CreateDirectory(Path.Combine(dataDirectory, PluginName)).FullName;
		}

		private IDisposable Add(object button)
		{
			if (button == null) throw new ArgumentNullException(nameof(button));
			lock (buttons)
				buttons.Add(button);
			return new Handle(() =>
			{
				lock (buttons)
					buttons.Remove(button);
			});
		}
	}
}
