/*
 * Wraps another IRepository<T> with an in-memory map from Id to entity. The first call that needs
 * the map fills it with every entity of T, and reads are then answered from it. Writes go to the
 * wrapped repository first and only then update or evict the map entry, so a write that throws
 * leaves the map unchanged. A lookup by a single id falls back to the wrapped repository on a miss
 * and logs a warning, while bulk, count and list queries answer from the map alone. Reset empties
 * the map so the next call reloads everything.
 */
using NHibernate;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;
using NHibernate.Criterion;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Common.Hibernate.DAL
{
	public class CachingRepository<T> : ICachingRepository, IRepository<T>
		where T : class, IEntity
	{
		private static readonly ILog Log = DaldeZaLogManager.GetLogger( typeof(CachingRepository<T>) );

		/// <summary>
		/// Set only inside the lock, after the map is loaded. InitCache reads it before locking so
		/// that calls made after the load skip the lock, and Reset clears it.
		/// </summary>
		private bool initialized;
		private readonly object cachedEntitiesLock = new object();

		private readonly IRepository<T> repository;

		/// <summary>
		/// InitCache assigns a new dictionary here rather than filling this one, so anything
		/// written before the first load is discarded.
		/// </summary>
		protected ConcurrentDictionary<Guid, T> CachedEntities = new ConcurrentDictionary<Guid, T>();

		public CachingRepository(IRepository<T> repository)
		{
			this.repository = repository;
		}

		/// <summary>
		/// Computed once per instance so that the IsDeleted filters below can cast to
		/// ILogicallyDeletable without testing the type of each entity.
		/// </summary>
		private readonly bool entityImplementsIDeletable = typeof(ILogicallyDeletable).IsAssignableFrom(typeof(T));

		public virtual TSubClass Add<TSubClass>(ISession session, TSubClass entity) where TSubClass : T
		{
			// The cache is loaded before the write so that the entry stored below lands in the
			// loaded dictionary, not in one a later first load would replace.
			InitCache(session);
			var item = repository.Add(session, entity);
			// Indexer assignment inserts or overwrites, so adding under an Id that is already
			// cached replaces the old entry.
			CachedEntities[item.Id] = item;
			return item;
		}

		public virtual async Task<TSubClass> AddAsync<TSubClass>(ISession session, TSubClass entity) where TSubClass : T
		{
			InitCache(session);
			var item = await repository.AddAsync(session, entity);
			CachedEntities[item.Id] = item;
			return item;
		}

		public virtual void Update(ISession session, T entity)
		{
			InitCache( session );
			repository.Update( session, entity );
			// Caches the caller's instance, replacing whatever object was held under that Id.
			CachedEntities[entity.Id] = entity;
		}

		public virtual async Task UpdateAsync(ISession session, T entity)
		{
			InitCache(session);
			await repository.UpdateAsync(session, entity);
			CachedEntities[entity.Id] = entity;
		}

		public virtual void Remove(ISession session, T entity)
		{
			InitCache( session );
			repository.Remove( session, entity );
			T removed;
			// TryRemove returns false when the Id was not cached; the result is ignored.
			CachedEntities.TryRemove( entity.Id, out removed );
		}

	    public void Remove(ISession session, Guid entityId)
	    {
	        InitCache(session);
            repository.Remove(session, entityId);		    
            T removed;
            CachedEntities.TryRemove(entityId, out removed);		    
		}

		public virtual async Task RemoveAsync(ISession session, T entity)
		{
			InitCache(session);
			await repository.RemoveAsync(session, entity);
			T removed;
			CachedEntities.TryRemove(entity.Id, out removed);
		}
		
		/// <summary>
		/// Entities are removed one at a time. If one removal throws, the entities before it have
		/// already been removed and evicted, and those after it are untouched.
		/// </summary>
		public void RemoveBatch(ISession session, T[] entities)
		{
			InitCache( session );
			foreach( var entity in entities )
			{
				repository.Remove( session, entity );
				T removed;
				CachedEntities.TryRemove( entity.Id, out removed );
			}
		}


		#region Reading methods
		/// <summary>
		/// On a hit the cached object is returned. On a miss the entity is read through the wrapped
		/// repository, stored under id and a warning is logged.
		/// </summary>
		public T GetById( ISession session, Guid id )
		{
			InitCache( session );

			T result;

			if( CachedEntities.TryGetValue( id, out result ) )
				return result;

			//Как бы мы не хотели - мы никогда не сможем исключить ветку ниже. Миграция ГА
			//летит мимо кэша и налетит в эту ветку. Исключить ветку можно если фильтровать запросы
			//ГА по типу видов - но через OnSaveOrUpdate мы получаем только базовый объект ГА, без подтипа -
			//соответственно проверки по типу уже не сработают. Придется заводить отдельный кэшированный
			//репозиторий для ГА (и трогать точки обращения нужно будет или прикрутить систему важности)
			result = CachedEntities[id] = repository.GetById( session, id );

			Log.WarnFormat( "Cache misshit: {0} ({1})", typeof(T).Name, id );

			return result;
		}

		public TSubType GetById<TSubType>(ISession session, Guid id) where TSubType : class, T
		{
			InitCache(session);

			T result;
			// A cached entity of a different subtype is not read again. For example, an entity of
			// type A cached under id, asked for as subtype B, sends null and a message naming T,
			// id and B to ValidateEntityFound.
			if(CachedEntities.TryGetValue(id, out result))
			{
				var resultWithSubType = result as TSubType;
				if(resultWithSubType != null)
				{
					return resultWithSubType;
				}
				Log.WarnFormat("Cache misshit for sub type {0}: {1} ({2})", typeof(TSubType).Name, typeof(T).Name, id);

				return Repository<T, Guid>.ValidateEntityFound(default(TSubType), "{0} with id {1} exists but have the wrong type {2}", null,  typeof (T).Name,
					id, typeof (TSubType).Name);
			}

			var entity = repository.GetById<TSubType>(session, id);
			// A miss caches the result under id, so a later GetById for T returns this same
			// object.
			CachedEntities[id] = entity;

			Log.WarnFormat( "Cache misshit: {0} ({1})", typeof( T ).Name, id );
			return entity;
		}

		/// <summary>
		/// Unlike GetById, a miss found in the database is returned but not added to the cache, and
		/// a miss that finds nothing is not logged.
		/// </summary>
		public T TryGetById(ISession session, Guid id)
		{
			InitCache(session);

			T entity;
			if(CachedEntities.TryGetValue(id, out entity))
				return entity;

			entity = repository.TryGetById(session, id);
			if( entity != null )
				Log.WarnFormat( "TryGetById Cache misshit: {0} ({1})", typeof( T ).Name, id );

			return entity;
		}

		public bool TryGetById(ISession session, Guid id, out T entity)
		{
			entity = TryGetById(session, id);

			return entity != null;
		}

		public T TryGetById(ISession session, Guid id, bool includeDeleted)
		{
			InitCache(session);

			T entity;
			if (CachedEntities.TryGetValue(id, out entity))
			{
				// A cached entity that is logically deleted is hidden unless includeDeleted is
				// set. The entityImplementsIDeletable check keeps the cast from running on types
				// without IsDeleted.
				if (!includeDeleted && entityImplementsIDeletable && ((ILogicallyDeletable)entity).IsDeleted)
					return null;

				return entity;
			}

			// The miss is read with the same includeDeleted flag and is not cached.
			entity = repository.TryGetById(session, id, includeDeleted);
			if (entity != null)
				Log.WarnFormat("TryGetById Cache misshit: {0} ({1})", typeof(T).Name, id);

			return entity;
		}

		public bool TryGetById(ISession session, Guid id, bool includeDeleted, out T entity)
		{
			entity = TryGetById(session, id, includeDeleted);

			return entity != null;
		}

		/// <summary>
		/// Projection queries are not served by this repository; the call always throws.
		/// </summary>
		public TResult TryGetById<TResult>(ISession session, Guid id, bool includeDeleted, IProjection selectProjection, Action<IQueryOver<T, T>> modifyQuery = null)
		{
			throw new NotImplementedException("This method should not be used for Caching repositories.");
		}

		public T GetFirstOrDefault(ISession session)
		{
			InitCache(session);

			// On an empty map this returns the Value of a default KeyValuePair, which is null.
			// With entries, the dictionary does not define which one comes first.
			return CachedEntities.FirstOrDefault().Value;
		}

		public bool Exists(ISession session, Type entityType, Guid id)
		{
			// The cache test ignores entityType, which reaches only the wrapped repository on a
			// miss.
			InitCache(session);

			// Only a positive cache hit is final; a miss still asks the database because entities
			// added through other repositories bypass the cache.
			if (CachedEntities.ContainsKey(id))
				return true;

			var result = repository.Exists(session, entityType, id);
			Log.DebugFormat("Exists Cache misshit: {0} ({1}), exists: {2}", typeof(T).Name, id, result);

			return result;
		}

		public bool Exists(ISession session, Guid id)
		{
			InitCache(session);

			if( CachedEntities.ContainsKey( id ) )
				return true;

			var result = repository.Exists( session, id );
			Log.DebugFormat( "Exists Cache misshit: {0} ({1}), exists: {2}", typeof( T ).Name, id, result );

			return result;
		}

		public IList<T> GetByIds( ISession session, IEnumerable<Guid> ids )
		{
			// By default, logically deleted entities are left out.
			return GetByIds(session, ids, false);
		}

		/// <summary>
		/// Answers from the cache alone: uncached ids are dropped, not loaded. For ids {a, b, c}
		/// with b uncached and c deleted, the result is [a] and the warning reports 1 of 3.
		/// </summary>
		public IList<T> GetByIds( ISession session, IEnumerable<Guid> ids, bool includeDeleted )
		{
			InitCache( session );

			var entities = new List<T>();

			// Counted during the loop because a plain IEnumerable has no count. Duplicates count
			// each time, so [a, a] with a cached yields a twice and reports 2 of 2.
			int idsCount = 0;

			bool filterUndeleted = !includeDeleted && entityImplementsIDeletable;

			foreach( var id in ids )
			{
				idsCount++;
				T entity;
				if( CachedEntities.TryGetValue( id, out entity ) )
				{
					if( !filterUndeleted || !((ILogicallyDeletable)entity).IsDeleted )
						entities.Add( entity );
				}
			}

			if( entities.Count != idsCount )
				Log.Warn( string.Format( "GetByIds cache misshit: {0} ({1} of {2} entities found)", typeof( T ).Name, entities.Count, idsCount ) );

			return entities;
		}

		public IList<T> GetByIds(ISession session, Guid[] ids, bool includeDeleted)
		{
			// The overloads for sized collections pass their size so the result list is pre-sized
			// and the ids need not be counted while iterating.
			return GetByIdsInternal(session, ids, includeDeleted, ids.Length);
		}

		public IList<T> GetByIds(ISession session, IList<Guid> ids, bool includeDeleted)
		{
			return GetByIdsInternal(session, ids, includeDeleted, ids.Count);
		}

		public IList<T> GetByIds(ISession session, ICollection<Guid> ids, bool includeDeleted)
		{
			return GetByIdsInternal(session, ids, includeDeleted, ids.Count);
		}

		public IList<T> GetByIds(ISession session, ISet<Guid> ids, bool includeDeleted)
		{
			return GetByIdsInternal(session, ids, includeDeleted, ids.Count);
		}

		public IList<TResult> GetByIds<TResult>(ISession session, ICollection<Guid> ids, bool includeDeleted, IProjection selectProjection, Action<IQueryOver<T, T>> modifyQuery = null)
		{
			throw new NotImplementedException("This method should not be used for Caching repositories.");
		}

		public IList<TResult> GetByIds<TResult>(ISession session, ISet<Guid> ids, bool includeDeleted, IProjection selectProjection, Action<IQueryOver<T, T>> modifyQuery = null)
		{
			throw new NotImplementedException("This method should not be used for Caching repositories.");
		}

		private IList<T> GetByIdsInternal(ISession session, IEnumerable<Guid> ids, bool includeDeleted, int idsCount)
		{
			InitCache(session);

			var entities = new List<T>(idsCount);

			bool filterUndeleted = !includeDeleted && entityImplementsIDeletable;

			foreach (var id in ids)
			{
				T entity;
				if (CachedEntities.TryGetValue(id, out entity))
				{
					if (!filterUndeleted || !((ILogicallyDeletable)entity).IsDeleted)
						entities.Add(entity);
				}
			}

			if (entities.Count != idsCount)
				Log.Warn(string.Format("GetByIds cache misshit: {0} ({1} of {2} entities found)", typeof(T).Name, entities.Count, idsCount));

			return entities;
		}

		public T GetByIdWithLock(ISession session, Guid id)
		{
			throw new NotSupportedException();
		}

		public int GetCount(ISession session)
		{
			InitCache(session);

			// Counts every cached entry, logically deleted ones included, because no filter is
			// applied.
			return CachedEntities.Count;
		}

		/// <summary>
		/// Double-checked load. The outer check skips the lock once loading is done, and the inner
		/// check stops a thread that waited on the lock from loading a second time. All entities
		/// are read through the caller's session.
		/// </summary>
		protected void InitCache( ISession session )
		{
			if( initialized )
				return;

			lock( cachedEntitiesLock )
			{
				if( initialized )
					return;

#pragma warning disable CS0618 // Тип или член устарел
				// ToDictionary throws if two entities share an Id; initialized then stays false,
				// so the next call tries the load again.
				var allEntities = repository.GetAll( session ).ToDictionary( e => e.Id );
#pragma warning restore CS0618 // Тип или член устарел
				CachedEntities = new ConcurrentDictionary<Guid, T>( allEntities );

				initialized = true;
			}
		}

        public ICollection<T> GetAll(ISession session)
		{
			InitCache( session );

			// ToArray returns a snapshot, so later cache changes do not show in the returned
			// collection.
			return CachedEntities.Values.ToArray();
		}

		public ICollection<TSubType> GetAll<TSubType>(ISession session) where TSubType : class, T
		{
			InitCache(session);

			// OfType tests the runtime type, so subclasses of TSubType are included.
			return CachedEntities.Values.OfType<TSubType>().ToList();
		}

		public ISet<Guid> GetNotExistsIds(ISession session, ISet<Guid> checkedIds)
		{
			throw new NotSupportedException();
		}

		public bool AtLeastOneExists(ISession session)
		{
			InitCache( session );

			// True as soon as any entry is cached, logically deleted ones included.
			return CachedEntities.Values.Any();
		}

		#endregion

		public void Reset()
		{
			// Takes the lock InitCache loads under, so a reset cannot interleave with a load; the
			// next call that reaches InitCache reloads from the wrapped repository.
			lock (cachedEntitiesLock)
			{
				CachedEntities.Clear();
				initialized = false;
			}
		}


		public Type GetEntityType()
		{
			return typeof(T);
		}
	}
}
