using System;

namespace Brarovo.Front.Api
{
	/// <summary>
	/// A terminal plugin: the host creates it through its public constructor, where it starts its
	/// work, and disposes it when the terminal or the plugin shuts it down.
	/// </summary>
	public interface IFrontPlugin : IDisposable
	{
	}
}
