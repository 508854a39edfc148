namespace Brarovo.Front.Api.Data.View
{
	/// <summary>
	/// What the user entered in an input dialog.
	/// </summary>
	public interface IInputDialogResult
	{
	}
}
