using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;

namespace LoyaltyProgramEngine
{
	/// <summary>
	/// Pairs one campaign's conditions with the actions they unlock. Equality and hashing use Id
	/// alone, so two instances with the same Id count as one in sets and dictionaries even when
	/// their lists differ.
	/// </summary>
	public class ActionConditionsBinding
	{
		public ActionConditionsBinding(Guid id,
		                               IList<IAction> actions,
		                               IList<ICondition> conditions,
		                               bool stopFurtherExecution,
		                               MarketingCampaignInfo campaignInfo,
		                               int priority)
		{
			CampaignInfo = campaignInfo;
			Id = id;
			Actions = actions;
			Conditions = conditions;
			// With no conditions this is 0 rather than an exception, since Max throws on an empty
			// sequence.
			MaxConditionsPriority = conditions.Any() ? conditions.Max(c => c.Priority) : 0;
			StopFurtherExecution = stopFurtherExecution;
			Priority = priority;
		}

		/// <summary>
		/// Идентификатор комбинации условий и действий (создана и доступна только в рамках одного запроса)
		/// </summary>
		public Guid Id { get; set; }

		/// <summary>
		/// Возвращает список действий
		/// </summary>
		public IList<IAction> Actions { get; set; }

		/// <summary>
		/// Возвращает список условий
		/// </summary>
		public IList<ICondition> Conditions { get; set; }

		/// <summary>
		/// Возвращает максимальный приоритет среди условий
		/// </summary>
		public int MaxConditionsPriority { get; }

		/// <summary>
		/// Возвращает признак отсутствия анализа следующих комбинаций условий и действий.
		/// </summary>
		public bool StopFurtherExecution { get; set; }

		/// <summary>
		/// Активная маркетинговая акция
		/// </summary>
		public MarketingCampaignInfo CampaignInfo { get; set; }

		/// <summary>
		/// Приоритет привязки условия и действия (по приоритету уровней и акций).
		/// </summary>
		public int Priority { get; set; }

		/// <summary>
		/// Compares only Id. Because the lists are mutable and ignored here, changing them never
		/// changes equality or the hash.
		/// </summary>
		protected bool Equals(ActionConditionsBinding other)
		{
			return Id.Equals(other.Id);
		}

		public override bool Equals(object obj)
		{
			if(ReferenceEquals(null, obj))
				return false;
			if(ReferenceEquals(this, obj))
				return true;
			// An exact type match is required, so a subclass instance never equals a base instance
			// that has the same Id.
			if(obj.GetType() != GetType())
				return false;
			return Equals((ActionConditionsBinding)obj);
		}

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}
	}
}
