using Brarovo.Front.Api.Data.Common;

namespace Brarovo.Front.Api.Data.Security
{
	/// <summary>
	/// A user of the terminal: cashier, waiter, courier, operator.
	/// </summary>
	public interface IUser : IEntity
	{
		string Name { get; }
		string CellPhone { get; }
	}
}
