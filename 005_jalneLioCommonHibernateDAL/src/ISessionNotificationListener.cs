/*
 * Receives a session's writes: saves or updates with old and new property states, revision
 * numbers, deletions, flushed entities and transaction completion.
 */
using System;
using NHibernate;
using NHibernate.Type;

namespace jalneLio.Common.Hibernate.DAL
{
	/// <summary>
	/// Told of the changes a session stores.
	/// </summary>
	public interface ISessionNotificationListener
	{
		void OnSaveOrUpdate(ISession session, object entity, Guid id, object[] currentState, object[] previousState, string[] propertyNames, IType[] types);

		void OnRevisionSet(object entity, long revision);

		void OnDelete(ISession session, object entity, Guid id);

		void OnPostFlush(object[] entities);

		void AfterTransactionCompletion(ITransaction tx);
	}
}
