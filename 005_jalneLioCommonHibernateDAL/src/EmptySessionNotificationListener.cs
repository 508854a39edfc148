/*
 * A no-op ISessionNotificationListener: each callback has an empty virtual body. A subclass
 * overrides only the events it handles, and the rest do nothing.
 */
using System;
using NHibernate;
using NHibernate.Type;

namespace jalneLio.Common.Hibernate.DAL
{
	/// <summary>
	/// Реализация пустышка слушателя событий сессии, по умолчанию ничего не делает
	/// </summary>
	public abstract class EmptySessionNotificationListener : ISessionNotificationListener
	{
		public virtual void OnSaveOrUpdate(ISession session, object entity, Guid id, object[] currentState, object[] previousState, string[] propertyNames, IType[] types)
		{
		}

		public virtual void OnRevisionSet(object entity, long revision)
		{
		}

		public virtual void OnDelete(ISession session, object entity, Guid id)
		{
		}

		public virtual void OnPostFlush(object[] entities)
		{
		}

		public virtual void AfterTransactionCompletion(ITransaction tx)
		{
		}
	}
}
