/*
 * Adds a virtual Comment, writable only by subclasses, to the operation base.
 */
using System;

namespace LoyaltyProgramEngine.Operations
{
	public abstract class BaseActionOperation : BaseOperation
	{
		protected BaseActionOperation (Guid actionId) : base(actionId)
		{
		}

		public virtual string Comment { get; protected set; }
	}
}
