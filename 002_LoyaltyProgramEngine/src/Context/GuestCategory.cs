/*
 * Immutable category id and name; ToString renders the name followed by the id in brackets.
 */
using System;

namespace LoyaltyProgramEngine.Context
{
	public class GuestCategory
	{
		public Guid Id { get; private set; }

		public string Name { get; private set; }

		public GuestCategory(Guid id, string name)
		{
			Id = id;
			Name = name;
		}

		public override string ToString() => $"{Name} [{Id}]";
	}
}
