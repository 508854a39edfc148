using System;

namespace LoyaltyProgramEngine
{
	/// <summary>
	/// A marketing campaign as the engine sees it: its program (and so its wallet), and the campaign it
	/// holds money for or inherits overdraft bindings from.
	/// </summary>
	public class MarketingCampaignInfo
	{
		public MarketingCampaignInfo(Guid id, string name, ProgramInfo program, Guid? walletId,
			Guid? holdCampaignId = null, Guid? baseCampaignId = null)
		{
			Id = id;
			Name = name;
			Program = program;
			WalletId = walletId;
			HoldCampaignId = holdCampaignId;
			BaseCampaignId = baseCampaignId;
		}

		public Guid Id { get; }

		public string Name { get; }

		/// <summary>
		/// Программа лояльности акции (null, если акция без программы).
		/// </summary>
		public ProgramInfo Program { get; }

		/// <summary>
		/// Кошелёк программы, с которым работают действия акции.
		/// </summary>
		public Guid? WalletId { get; }

		/// <summary>
		/// Акция, за которую эта акция удерживает деньги (оплата с холдированием).
		/// </summary>
		public Guid? HoldCampaignId { get; }

		public bool CanHoldMoney => HoldCampaignId.HasValue;

		/// <summary>
		/// Базовая акция, чьи привязки овердрафта действуют и для этой.
		/// </summary>
		public Guid? BaseCampaignId { get; }

		public override string ToString() => $"{Name} [{Id}]";
	}

	/// <summary>
	/// A loyalty program: its name and how its guests are notified.
	/// </summary>
	public class ProgramInfo
	{
		public ProgramInfo(Guid id, string name, Actions.SendNotificationsSettings notificationSettings, BalanceNotificationInfo balanceNotificationInfo)
		{
			Id = id;
			Name = name;
			NotificationSettings = notificationSettings ?? Actions.SendNotificationsSettings.DoNotSent;
			BalanceNotificationInfo = balanceNotificationInfo ?? new BalanceNotificationInfo(false, false, null);
		}

		public Guid Id { get; }

		public string Name { get; }

		/// <summary>
		/// How the guest is told about wallet operations of the program.
		/// </summary>
		public Actions.SendNotificationsSettings NotificationSettings { get; }

		public BalanceNotificationInfo BalanceNotificationInfo { get; }

		public bool IsSendSms => BalanceNotificationInfo.IsSendSms;

		public override string ToString() => $"{Name} [{Id}]";
	}
}
