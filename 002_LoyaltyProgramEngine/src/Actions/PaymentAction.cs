/*
 * Payment action that hands its strategy selector to the base constructor. The SMS, push and Razor
 * templates all read the same notification text, so one configured text drives all three. The
 * guest cheque uses ChequeText, and anonymous cheques get no template.
 */
namespace LoyaltyProgramEngine.Actions
{
	using LoyaltyProgramEngine.Actions.Payment;
	using LoyaltyProgramEngine.Context;
	using LoyaltyProgramEngine.Context.Action;
	using LoyaltyProgramEngine.Operations;

	public class PaymentAction : BasePaymentAction, IChequeAction, ICustomSmsAction, ICustomWebHookAction, IRazorTemplateAction
	{
		public PaymentAction() : base(GetStrategy)
		{
		}

		public bool ChangesOrderSum
		{
			get
			{
				return false;
			}
		}

		public override bool SupportsSplitBill
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Picks the integer calculator for integer wallets and the sum calculator otherwise. It
		/// chooses the online strategy when the status is null or not offline, and otherwise the
		/// offline strategy, which also receives the status and the campaign info.
		/// </summary>
		private static IPaymentLimitStrategy GetStrategy(
			IOrderActionContext context,
			OfflineStatus offlineStatus,
			bool isInteger,
			PaymentActionSettings paymentActionSettings,
			MarketingCampaignInfo mcInfo)
		{
			var calculator = isInteger
				? (IPaymentLimitCalculator)new IntegerPaymentLimitCalculator()
				: new SumPaymentLimitCalculator();

			return offlineStatus == null || offlineStatus.IsOffline == false
				? (IPaymentLimitStrategy)new OnlineLimitStrategy(paymentActionSettings, calculator, context)
				: new OfflineLimitStrategy(paymentActionSettings, offlineStatus, context, calculator, context, mcInfo);
		}

		public string GetSmsTemplate()
		{
			return InternalSettings.CurrentSettings.Notifications?.Text;
		}

		public System.Guid? PushSubscriptionId
		{
			// Null when no push settings are configured.
			get { return InternalSettings.CurrentSettings.Push?.SubscriptionId; }
		}

		public string GetPushTemplate()
		{
			return InternalSettings.CurrentSettings.Notifications?.Text;
		}

		public string GetRazorTemplate()
		{
			return InternalSettings.CurrentSettings.Notifications?.Text;
		}

		public string GetGuestChequeTemplate()
		{
			return InternalSettings.CurrentSettings.ChequeText;
		}

		public string GetAnonymousChequeTemplate()
		{
			return null;
		}
	}
}
