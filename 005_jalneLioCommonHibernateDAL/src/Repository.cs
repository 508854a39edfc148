/*
 * Implements IRepository over NHibernate for entities keyed by Guid. Writes call Save,
 * SaveOrUpdate or Delete and then Flush, and only after a successful save or update is a
 * BaseEntity marked saved. Reads by id through session.Get add no deleted filter. Reads built on
 * Query add IsDeleted = false when T is logically deletable and deleted rows are not asked for.
 * ValidateEntityFound turns a null lookup into a HibernateException with a formatted message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using NHibernate;
using NHibernate.Criterion;

namespace jalneLio.Common.Hibernate.DAL
{
	/// <summary>
	/// The NHibernate repository of T, whose mapped id is of type TId (a Guid for IEntity). Each
	/// write is flushed at once, so a failed write throws from the call itself; the caller owns the
	/// session and its transaction. A stored BaseEntity is marked saved.
	/// </summary>
	public class Repository<T, TId> : IRepository<T>
		where T : class, IEntity
	{
		/// <summary>
		/// Computed once per closed generic type; Query uses it to decide whether to add the
		/// IsDeleted restriction.
		/// </summary>
		private static readonly bool entityImplementsIDeletable = typeof(ILogicallyDeletable).IsAssignableFrom(typeof(T));

		/// <summary>
		/// Returns entity, or throws when it is null.
		/// </summary>
		public static TEntity ValidateEntityFound<TEntity>(TEntity entity, string messageFormat, Exception innerException, params object[] args)
			where TEntity : class
		{
			// For example, GetById formats "{0} with id {1} not found" with the type name and the
			// id.
			if (entity == null)
				throw new HibernateException(string.Format(messageFormat, args), innerException);
			return entity;
		}

		public virtual TSubClass Add<TSubClass>(ISession session, TSubClass entity) where TSubClass : T
		{
			session.Save(entity);
			// Flushing here runs the insert now, so a failure throws before MarkSaved and leaves
			// IsSaved false.
			session.Flush();
			MarkSaved(entity);
			return entity;
		}

		public virtual async Task<TSubClass> AddAsync<TSubClass>(ISession session, TSubClass entity) where TSubClass : T
		{
			await session.SaveAsync(entity);
			await session.FlushAsync();
			MarkSaved(entity);
			return entity;
		}

		public virtual void Update(ISession session, T entity)
		{
			session.SaveOrUpdate(entity);
			session.Flush();
			MarkSaved(entity);
		}

		public virtual async Task UpdateAsync(ISession session, T entity)
		{
			await session.SaveOrUpdateAsync(entity);
			await session.FlushAsync();
			MarkSaved(entity);
		}

		public virtual void Remove(ISession session, T entity)
		{
			session.Delete(entity);
			session.Flush();
		}

		public virtual void Remove(ISession session, Guid entityId)
		{
			// The entity is loaded first, so an unknown id throws HibernateException from GetById
			// rather than deleting nothing.
			Remove(session, GetById(session, entityId));
		}

		public virtual async Task RemoveAsync(ISession session, T entity)
		{
			await session.DeleteAsync(entity);
			await session.FlushAsync();
		}

		public virtual void RemoveBatch(ISession session, T[] entities)
		{
			foreach (var entity in entities)
				session.Delete(entity);
			// A single flush covers every delete in the batch.
			session.Flush();
		}

		public T GetById(ISession session, Guid id)
		{
			// session.Get does not go through Query, so no IsDeleted restriction is added here.
			return ValidateEntityFound(session.Get<T>(id), "{0} with id {1} not found", null, typeof(T).Name, id);
		}

		public TSubType GetById<TSubType>(ISession session, Guid id) where TSubType : class, T
		{
			// The as-cast yields null for another subtype, which then throws as not found.
			return ValidateEntityFound(session.Get<T>(id) as TSubType, "{0} with id {1} and type {2} not found", null, typeof(T).Name, id, typeof(TSubType).Name);
		}

		public T TryGetById(ISession session, Guid id)
		{
			return session.Get<T>(id);
		}

		public bool TryGetById(ISession session, Guid id, out T entity)
		{
			entity = TryGetById(session, id);
			return entity != null;
		}

		public T TryGetById(ISession session, Guid id, bool includeDeleted)
		{
			// An id restriction matches at most one row, so SingleOrDefault returns that row or
			// null.
			return Query(session, includeDeleted).Where(Restrictions.IdEq(id)).SingleOrDefault();
		}

		public bool TryGetById(ISession session, Guid id, bool includeDeleted, out T entity)
		{
			entity = TryGetById(session, id, includeDeleted);
			return entity != null;
		}

		public TResult TryGetById<TResult>(ISession session, Guid id, bool includeDeleted, IProjection selectProjection, Action<IQueryOver<T, T>> modifyQuery = null)
		{
			var query = Query(session, includeDeleted).Where(Restrictions.IdEq(id));
			// The callback shapes the query before the projection replaces the selected columns.
			modifyQuery?.Invoke(query);
			return query.Select(selectProjection).SingleOrDefault<TResult>();
		}

		public T GetFirstOrDefault(ISession session)
		{
			// With no ordering, the row returned is whichever the database yields first.
			return session.QueryOver<T>().Take(1).SingleOrDefault();
		}

		public bool Exists(ISession session, Type entityType, Guid id)
		{
			// Counts rows of the given type, not necessarily T, with no IsDeleted filter, so a
			// logically deleted row still counts as existing.
			return session.CreateCriteria(entityType).Add(Restrictions.IdEq(id)).SetProjection(Projections.RowCount()).UniqueResult<int>() > 0;
		}

		public bool Exists(ISession session, Guid id)
		{
			return Exists(session, typeof(T), id);
		}

		public IList<T> GetByIds(ISession session, IEnumerable<Guid> ids)
		{
			return GetByIds(session, ids, false);
		}

		public IList<T> GetByIds(ISession session, IEnumerable<Guid> ids, bool includeDeleted)
		{
			return ByIds(session, ids, includeDeleted).List();
		}

		public IList<T> GetByIds(ISession session, Guid[] ids, bool includeDeleted)
		{
			return ByIds(session, ids, includeDeleted).List();
		}

		public IList<T> GetByIds(ISession session, IList<Guid> ids, bool includeDeleted)
		{
			return ByIds(session, ids, includeDeleted).List();
		}

		public IList<T> GetByIds(ISession session, ICollection<Guid> ids, bool includeDeleted)
		{
			return ByIds(session, ids, includeDeleted).List();
		}

		public IList<T> GetByIds(ISession session, ISet<Guid> ids, bool includeDeleted)
		{
			return ByIds(session, ids, includeDeleted).List();
		}

		public IList<TResult> GetByIds<TResult>(ISession session, ICollection<Guid> ids, bool includeDeleted, IProjection selectProjection, Action<IQueryOver<T, T>> modifyQuery = null)
		{
			var query = ByIds(session, ids, includeDeleted);
			modifyQuery?.Invoke(query);
			return query.Select(selectProjection).List<TResult>();
		}

		public IList<TResult> GetByIds<TResult>(ISession session, ISet<Guid> ids, bool includeDeleted, IProjection selectProjection, Action<IQueryOver<T, T>> modifyQuery = null)
		{
			return GetByIds<TResult>(session, (ICollection<Guid>)ids, includeDeleted, selectProjection, modifyQuery);
		}

		public T GetByIdWithLock(ISession session, Guid id)
		{
			// LockMode.Upgrade holds a row lock until the session's transaction ends.
			return ValidateEntityFound(session.Get<T>(id, LockMode.Upgrade), "{0} with id {1} not found", null, typeof(T).Name, id);
		}

		public int GetCount(ISession session)
		{
			return session.QueryOver<T>().RowCount();
		}

		public ICollection<T> GetAll(ISession session)
		{
			return session.QueryOver<T>().List();
		}

		public ICollection<TSubType> GetAll<TSubType>(ISession session) where TSubType : class, T
		{
			return session.QueryOver<TSubType>().List();
		}

		public ISet<Guid> GetNotExistsIds(ISession session, ISet<Guid> checkedIds)
		{
			var notExists = new HashSet<Guid>(checkedIds);
			// includeDeleted is true, so a deleted row still counts as existing. For example,
			// checking {A, B, C} against a table holding A and a deleted B returns {C}.
			notExists.ExceptWith(ByIds(session, checkedIds, true).Select(Projections.Id()).List<Guid>());
			return notExists;
		}

		public bool AtLeastOneExists(ISession session)
		{
			return GetFirstOrDefault(session) != null;
		}

		/// <summary>
		/// All entities of T; logically deleted ones only when includeDeleted is true.
		/// </summary>
		protected IQueryOver<T, T> Query(ISession session, bool includeDeleted)
		{
			var query = session.QueryOver<T>();
			if (!includeDeleted && entityImplementsIDeletable)
				query.Where(Restrictions.Eq(nameof(ILogicallyDeletable.IsDeleted), false));
			return query;
		}

		private IQueryOver<T, T> ByIds(ISession session, IEnumerable<Guid> ids, bool includeDeleted)
		{
			// Restrictions.In takes an object array, hence the Cast of the Guids.
			return Query(session, includeDeleted).Where(Restrictions.In(Projections.Id(), ids.Cast<object>().ToArray()));
		}

		private static void MarkSaved(object entity)
		{
			// Only BaseEntity-derived entities carry IsSaved; other entities are returned
			// unchanged.
			var baseEntity = entity as BaseEntity;
			if (baseEntity != null)
				baseEntity.IsSaved = true;
		}
	}
}
