/*
 * Carries the changed entity, which only the constructor sets.
 */
using System;

namespace jalneLio.Common.Domain.DAL
{
	public class ChangeEntityEventArgs<T> : EventArgs
	{
		public ChangeEntityEventArgs(T entity)
		{
			Entity = entity;
		}

		public T Entity { get; private set; }
	}
}
