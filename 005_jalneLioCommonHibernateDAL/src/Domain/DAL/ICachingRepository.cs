using System;

namespace jalneLio.Common.Domain.DAL
{
	/// <summary>
	/// A repository that keeps a copy of its table in memory.
	/// </summary>
	public interface ICachingRepository
	{
		/// <summary>
		/// Drops the copy; the next read loads the table again.
		/// </summary>
		void Reset();

		Type GetEntityType();
	}
}
