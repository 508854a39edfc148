/*
 * Declares per-table data access in which every call takes the caller's NHibernate session, so the
 * repository holds none of its own. Reads come in plain, includeDeleted and projection forms. The
 * projection forms return TResult values selected by an IProjection, after an optional modifyQuery
 * callback has shaped the query.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using jalneLio.Common.Domain.BO.DB;
using NHibernate;
using NHibernate.Criterion;

namespace jalneLio.Common.Domain.DAL
{
	/// <summary>
	/// Reads and writes the entities of one table through the given session. Reads with
	/// includeDeleted false leave logically deleted entities out; GetAll returns them all.
	/// </summary>
	public interface IRepository<T>
		where T : class, IEntity
	{
		/// <summary>
		/// Generic over a subtype, so the caller gets the entity back typed as it was passed in.
		/// </summary>
		TSubClass Add<TSubClass>(ISession session, TSubClass entity) where TSubClass : T;
		Task<TSubClass> AddAsync<TSubClass>(ISession session, TSubClass entity) where TSubClass : T;
		void Update(ISession session, T entity);
		Task UpdateAsync(ISession session, T entity);
		void Remove(ISession session, T entity);
		void Remove(ISession session, Guid entityId);
		Task RemoveAsync(ISession session, T entity);
		void RemoveBatch(ISession session, T[] entities);

		/// <summary>
		/// Throws when there is no entity with the id.
		/// </summary>
		T GetById(ISession session, Guid id);
		/// <summary>
		/// An entity that exists but is not a TSubType counts as not found.
		/// </summary>
		TSubType GetById<TSubType>(ISession session, Guid id) where TSubType : class, T;
		T TryGetById(ISession session, Guid id);
		/// <summary>
		/// Try forms return null, or false with a null out value, instead of throwing.
		/// </summary>
		bool TryGetById(ISession session, Guid id, out T entity);
		T TryGetById(ISession session, Guid id, bool includeDeleted);
		bool TryGetById(ISession session, Guid id, bool includeDeleted, out T entity);
		TResult TryGetById<TResult>(ISession session, Guid id, bool includeDeleted, IProjection selectProjection, Action<IQueryOver<T, T>> modifyQuery = null);
		T GetFirstOrDefault(ISession session);
		bool Exists(ISession session, Type entityType, Guid id);
		bool Exists(ISession session, Guid id);
		IList<T> GetByIds(ISession session, IEnumerable<Guid> ids);
		IList<T> GetByIds(ISession session, IEnumerable<Guid> ids, bool includeDeleted);
		IList<T> GetByIds(ISession session, Guid[] ids, bool includeDeleted);
		IList<T> GetByIds(ISession session, IList<Guid> ids, bool includeDeleted);
		IList<T> GetByIds(ISession session, ICollection<Guid> ids, bool includeDeleted);
		IList<T> GetByIds(ISession session, ISet<Guid> ids, bool includeDeleted);
		IList<TResult> GetByIds<TResult>(ISession session, ICollection<Guid> ids, bool includeDeleted, IProjection selectProjection, Action<IQueryOver<T, T>> modifyQuery = null);
		IList<TResult> GetByIds<TResult>(ISession session, ISet<Guid> ids, bool includeDeleted, IProjection selectProjection, Action<IQueryOver<T, T>> modifyQuery = null);
		/// <summary>
		/// Reads the entity under an update lock for the rest of the transaction.
		/// </summary>
		T GetByIdWithLock(ISession session, Guid id);
		int GetCount(ISession session);

		[Obsolete("Reads the whole table")]
		ICollection<T> GetAll(ISession session);
		ICollection<TSubType> GetAll<TSubType>(ISession session) where TSubType : class, T;
		/// <summary>
		/// Returns the subset of checkedIds that were not found.
		/// </summary>
		ISet<Guid> GetNotExistsIds(ISession session, ISet<Guid> checkedIds);
		bool AtLeastOneExists(ISession session);
	}
}
