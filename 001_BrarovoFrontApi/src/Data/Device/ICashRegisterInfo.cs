using Brarovo.Front.Api.Data.Common;

namespace Brarovo.Front.Api.Data.Device
{
	/// <summary>
	/// A cash register of the terminal, as buttons and callbacks see it.
	/// </summary>
	public interface ICashRegisterInfo : IEntity
	{
	}
}
