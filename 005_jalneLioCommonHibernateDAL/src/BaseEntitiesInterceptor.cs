/*
 * Gives entities derived from BaseEntity a hook that runs as each is loaded, and decides whether
 * they are transient from their IsSaved flag. Any other entity gets the EmptyInterceptor defaults.
 */
using jalneLio.Common.Domain.BO.DB;
using NHibernate;
using NHibernate.Type;

namespace jalneLio.Common.Hibernate.DAL
{
	/// <summary>
	/// Базовый класс для перехвата load БД
	/// </summary>
	public abstract class BaseEntitiesInterceptor : EmptyInterceptor
	{
		public override bool OnLoad(object entity, object id, object[] state, string[] propertyNames, IType[] types)
		{
			var baseEntity = entity as BaseEntity;
			baseEntity?.OnLoad();
			return base.OnLoad(entity, id, state, propertyNames, types);
		}
		
		public override bool? IsTransient(object entity)
		{
			var baseEntity = entity as BaseEntity;
			// A non-null answer here replaces NHibernate's own unsaved-value check for BaseEntity
			// instances.
			return baseEntity != null ? !baseEntity.IsSaved : base.IsTransient(entity);
		}
	}
}
