using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions
{
	/// <summary>
	/// Base of the campaign actions: the id, the settings of type <typeparamref name="TSettings"/> and
	/// the log description. Each action states its own kind (order, order item or common action) and
	/// whether it changes the order sum.
	/// </summary>
	public abstract class BaseAction<TSettings> : IAction
		where TSettings : class, IActionConditionSettings, new()
	{
		protected static readonly IEnumerable<BaseOperation> NoOperations = Enumerable.Empty<BaseOperation>();

		protected readonly CampaignItemSettings<TSettings> settings;

		protected BaseAction()
		{
			settings = new CampaignItemSettings<TSettings>(SetSettings);
		}

		public Guid Id { get; set; }

		public CampaignItemSettings<TSettings> Settings => settings;

		protected CampaignItemSettings<TSettings> InternalSettings => settings;

		ICampaignItemSettings IAction.Settings => settings;

		bool IAction.ChangesOrderSum => false;

		/// <summary>
		/// Whether the action may run on a split bill.
		/// </summary>
		public virtual bool SupportsSplitBill => false;

		public string TypeName => GetType().Name;

		public virtual string LogDescription => $"{TypeName} {Id} ({settings})";

		/// <summary>
		/// Reads the settings from a key/value dictionary; see <see cref="CampaignItemSettings{TSettings}.FromValues"/>.
		/// </summary>
		protected virtual TSettings SetSettings(Dictionary<string, string> values)
		{
			return CampaignItemSettings<TSettings>.FromValues(values);
		}

		public override string ToString() => LogDescription;
	}
}
