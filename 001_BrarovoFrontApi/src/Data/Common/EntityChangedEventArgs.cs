using System;

namespace Brarovo.Front.Api.Data.Common
{
	/// <summary>
	/// An entity that was added, changed or removed.
	/// </summary>
	[Serializable]
	public sealed class EntityChangedEventArgs<T>
	{
		public EntityChangedEventArgs(T entity, EntityEventType eventType)
		{
			Entity = entity;
			EventType = eventType;
		}

		public T Entity { get; }

		public EntityEventType EventType { get; }
	}

	public enum EntityEventType
	{
		Created,
		Updated,
		Removed
	}
}
