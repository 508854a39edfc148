using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.WalletOperations;

namespace LoyaltyProgramEngine
{
	/// <summary>
	/// What the engine gives for an order: the operations, the campaigns that worked (with their totals
	/// and manual conditions), the wallet payments and top-ups, the cheque comment and the trace.
	/// </summary>
	public class LoyaltyResult
	{
		public List<BaseOperation> Operations { get; } = new List<BaseOperation>();

		public List<DiscountMarketingCampaign> DiscountMarketingCampaigns { get; } = new List<DiscountMarketingCampaign>();

		public List<IBalanceOperationInfo> BalanceOperations { get; } = new List<IBalanceOperationInfo>();

		/// <summary>
		/// Комментарий к чеку (XML), null если комментария нет.
		/// </summary>
		public string PrintableCommentXml { get; set; }

		/// <summary>
		/// Сжатая трассировка расчёта, если она включена.
		/// </summary>
		public string LoyaltyTrace { get; set; }
	}

	/// <summary>
	/// A campaign that worked on the order (or offers manual conditions), for the POS screen.
	/// </summary>
	public class DiscountMarketingCampaign
	{
		public DiscountMarketingCampaign(Guid id, string name, string billComment)
		{
			Id = id;
			Name = name;
			BillComment = billComment;
		}

		public Guid Id { get; }

		public string Name { get; }

		public string BillComment { get; }

		public decimal TotalDiscount { get; set; }

		public List<IMarketingCampaignOperation> Operations { get; } = new List<IMarketingCampaignOperation>();

		public List<ManualConditionInfo> ManualConditions { get; } = new List<ManualConditionInfo>();
	}

	/// <summary>
	/// A condition the cashier switches on by hand, and whether it is on.
	/// </summary>
	public class ManualConditionInfo
	{
		public Guid Id { get; set; }

		public string Name { get; set; }

		public bool IsActivated { get; set; }

		public Guid MarketingCampaignId { get; set; }

		public string MarketingCampaignNameShort { get; set; }

		public bool IsDynamicDiscount { get; set; }
	}
}
