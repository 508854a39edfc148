using System;
using System.Collections.Generic;
using Brarovo.Front.Api.UI;

namespace Brarovo.Front.Api
{
	/// <summary>
	/// How a plugin fits into the terminal: its buttons, its data folder, the API versions.
	/// </summary>
	public interface IPluginIntegrationService
	{
		/// <summary>
		/// Each Add method shows the button until the returned handle is disposed.
		/// </summary>
		IDisposable AddButton(Button button);
		IDisposable AddButtonOnClosedOrderView(ButtonOnClosedOrderView button);
		IDisposable AddButtonOnPastOrderView(ButtonOnPastOrderView button);

		/// <summary>
		/// The plugin API versions this terminal can load (for example "V8", "V8Preview3");
		/// obsolete ones only when asked for.
		/// </summary>
		IReadOnlyCollection<string> GetSupportedApiVersions(bool includeObsolete);

		/// <summary>
		/// The folder where the plugin keeps its own data.
		/// </summary>
		string GetDataStorageDirectoryPath();
	}
}
