namespace Brarovo.Front.Api.UI
{
	/// <summary>
	/// The terminal's screen, as far as a plugin may show things on it.
	/// </summary>
	public interface IViewManager
	{
	}

	/// <summary>
	/// The terminal's receipt printer, handed to plugin callbacks.
	/// </summary>
	public interface IReceiptPrinter
	{
	}
}
