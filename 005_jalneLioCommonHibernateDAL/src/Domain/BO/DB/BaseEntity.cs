using System;

namespace jalneLio.Common.Domain.BO.DB
{
	/// <summary>
	/// Base of the stored entities: the id is assigned on creation, so NHibernate cannot tell a new
	/// entity from a stored one by its id; IsSaved tells it (see BaseEntitiesInterceptor).
	/// </summary>
	public abstract class BaseEntity : IEntity
	{
		protected BaseEntity()
		{
			Id = Guid.NewGuid();
		}

		public virtual Guid Id { get; set; }

		/// <summary>
		/// Set when the entity is loaded from the database or stored by the repository.
		/// </summary>
		public virtual bool IsSaved { get; set; }

		/// <summary>
		/// Called by the interceptor after NHibernate has loaded the entity.
		/// </summary>
		public virtual void OnLoad()
		{
			IsSaved = true;
		}
	}
}
