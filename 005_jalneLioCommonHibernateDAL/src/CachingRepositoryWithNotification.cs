/*
 * Extends the caching repository so that the synchronous Add and Update raise EntityChanged after
 * the base write and cache update succeed. If the base call throws, no event is raised.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using NHibernate;

namespace jalneLio.Common.Hibernate.DAL
{
	public class CachingRepositoryWithNotification<T> : CachingRepository<T>, IRepositoryWithNotification<T>
		where T : class, IEntity
	{
		public CachingRepositoryWithNotification(IRepository<T> repository)
			: base(repository)
		{
		}

		public override TSubClass Add<TSubClass>(ISession session, TSubClass entity)
		{
			TSubClass result = base.Add(session, entity);

			OnEntityChanged(new ChangeEntityEventArgs<T>(entity));

			return result;
		}

		public override void Update(ISession session, T entity)
		{
			base.Update(session, entity);

			OnEntityChanged(new ChangeEntityEventArgs<T>(entity));
		}

		public event EventHandler<ChangeEntityEventArgs<T>> EntityChanged;

		public void OnEntityChanged(ChangeEntityEventArgs<T> e)
		{
			// The delegate is copied to a local first, so a handler removed on another thread
			// between the check and the call cannot cause a null invocation.
			EventHandler<ChangeEntityEventArgs<T>> handler = EntityChanged;
			if (handler != null) handler(this, e);
		}
	}
}
