/*
 * Contract for an engine action: a settable Guid identity, its settings, log text, type name and a
 * flag for whether it changes the order sum.
 */
using System;

namespace LoyaltyProgramEngine.Context.Action
{
	public interface IAction
	{
		Guid Id { get; set; }
		ICampaignItemSettings Settings { get; }
		string LogDescription { get; }
		bool ChangesOrderSum { get; }
		string TypeName { get; }
	}
}
