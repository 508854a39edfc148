using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context.Condition;

namespace LoyaltyProgramEngine.EngineBase.Binding
{
	/// <summary>
	/// Link between one or more actions and one or more conditions.
	/// This link is usually related to a specific marketing campaign.
	/// If all conditions in the binding are satisfied, all actions are performed.
	/// </summary>
	public class ActionConditionBinding<TAction, TCondition>
		where TAction : IAction
		where TCondition : ICondition
	{
		/// <summary>
		/// Id of the binding.
		/// </summary>
		public Guid Id { get; set; }
		
		public IList<TAction> Actions { get; set; }
		public IList<TCondition> Conditions { get; set; }
		/// <summary>
		/// This is 0 when there are no conditions. It is fixed at construction, so replacing
		/// Conditions later leaves it stale.
		/// </summary>
		public int MaxConditionsPriority { get; }

		/// <summary>
		/// If true and all conditions of this binding are satisfied, the bindings after it are not checked.
		/// </summary>
		public bool StopFurtherExecution { get; set; }

		/// <summary>
		/// Marketing information, associated with this binding.
		/// </summary>
		public MarketingCampaignInfo CampaignInfo { get; set; }

		public int Priority { get; set; }
		/// <param name="id">идентификатор привязки</param>
		/// <param name="actions">Список действий, не может быть null или пустым</param>
		/// <param name="conditions">Список условий, не может быть null.</param>
		public ActionConditionBinding(Guid id,
			IList<TAction> actions,
			IList<TCondition> conditions,
			bool stopFurtherExecution,
			MarketingCampaignInfo campaignInfo,
			int priority)
		{
			CampaignInfo = campaignInfo;
			Id = id;
			Actions = actions;
			Conditions = conditions;
			// Conditions must not be null here, because Count is read.
			MaxConditionsPriority = conditions.Count > 0 ? conditions.Max(c => c.Priority) : 0;
			StopFurtherExecution = stopFurtherExecution;
			Priority = priority;
		}

		/// <summary>
		/// Equality and hashing use only Id, so two bindings with the same Id are equal whatever
		/// their actions or conditions.
		/// </summary>
		protected bool Equals(ActionConditionBinding<TAction, TCondition> other)
		{
			return Id.Equals(other.Id);
		}

		public override bool Equals(object obj)
		{
			if (obj is null)
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			// The exact runtime type must match, so a subclass instance never equals a base
			// instance with the same Id.
			if (obj.GetType() != GetType())
			{
				return false;
			}

			return Equals((ActionConditionBinding<TAction, TCondition>) obj);
		}

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}
	}
}
