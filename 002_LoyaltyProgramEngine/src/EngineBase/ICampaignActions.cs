/*
 * Pairs one campaign's info with its list of actions; the type parameter is constrained to
 * IAction.
 */
using System.Collections.Generic;

using LoyaltyProgramEngine.Context.Action;

namespace LoyaltyProgramEngine.EngineBase
{
	public interface ICampaignActions<TAction> where TAction : IAction
	{
		MarketingCampaignInfo CampaignInfo { get; }
		IList<TAction> Actions { get; }
	}
}
