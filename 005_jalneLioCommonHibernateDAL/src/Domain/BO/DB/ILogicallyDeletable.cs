namespace jalneLio.Common.Domain.BO.DB
{
	/// <summary>
	/// An entity that stays in its table when deleted and is only flagged; reads leave it out unless
	/// asked to include deleted ones.
	/// </summary>
	public interface ILogicallyDeletable
	{
		bool IsDeleted { get; }
	}
}
