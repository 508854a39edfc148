/*
 * Sets out the shape of an action (id, settings, log text) and a delegate that applies an order
 * campaign's tips and messages.
 */
using System;

namespace LoyaltyProgramEngine.Context
{
	public delegate void ApplyCampaignTipsAndMessagesDelegate(
		Guid orderCampaignId, bool addTips = true, bool addMessages = true);

	public interface IAction
	{
		Guid Id { get; set; }

		ICampaignItemSettings Settings { get; }

		string LogDescription { get; }
	}
}
