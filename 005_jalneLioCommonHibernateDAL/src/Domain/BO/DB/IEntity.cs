using System;

namespace jalneLio.Common.Domain.BO.DB
{
	/// <summary>
	/// An entity stored in the database under a Guid key.
	/// </summary>
	public interface IEntity
	{
		Guid Id { get; }
	}
}
