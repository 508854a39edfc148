using System;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Common.Domain.DAL
{
	/// <summary>
	/// A repository that raises EntityChanged after it has stored a change.
	/// </summary>
	public interface IRepositoryWithNotification<T> : IRepository<T>
		where T : class, IEntity
	{
		event EventHandler<ChangeEntityEventArgs<T>> EntityChanged;
	}
}
