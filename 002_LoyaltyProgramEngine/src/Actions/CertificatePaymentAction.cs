/*
 * Turns a certificate into at most one payment operation for an order. It first checks that the
 * context carries a certificate and that the certificate has balance info in the factory's wallet.
 * It then picks a limit strategy from two things: whether the wallet counts in integers, and
 * whether the offline-status callback reports offline. That strategy builds the operation. The
 * guest cheque template comes from the current settings, while anonymous cheques and Razor
 * templates get none.
 */
namespace LoyaltyProgramEngine.Actions
{
	using System.Collections.Generic;
	using LoyaltyProgramEngine.Actions.Payment;
	using LoyaltyProgramEngine.Context;
	using LoyaltyProgramEngine.Operations;
	using LoyaltyProgramEngine.Properties;

	public class CertificatePaymentAction : BaseCertificatePaymentAction, IChequeAction, IRazorTemplateAction, IOrderAction
	{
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

		public IEnumerable<BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory)
		{
			if (context.Certificate == null)
			{
				context.Log.Debug("Certificate is not defined: no payment.");
				return NoOperations;
			}

			var settings = InternalSettings.CurrentSettings;

			// WalletId.Value throws if the factory has no wallet id. The certificate check above
			// runs first, so a missing certificate returns before this point.
			var walletId = factory.WalletId.Value;
			var balanceInfo = context.GetCertificateBalanceInfo(context.GuestId, context.Certificate.Id, walletId);
			if (balanceInfo == null)
			{
				context.Log.DebugFormat("Certificate {0} is not included into program with walletId={1}: no payment.", context.Certificate, factory.WalletId);
				return NoOperations;
			}

			// The callback is optional. A null callback gives a null status, which GetStrategy
			// treats as online.
			var offlineStatus = context.OfflineStatusFunc?.Invoke();

			var strategy = GetStrategy(context, offlineStatus, balanceInfo.Wallet.IsInteger, settings, factory.CampaignInfo);

			context.Log.InfoFormat(
				"{0}: OfflineStatus={1}, ProgramType={2}, {3}. Payment limit strategy: {4}.",
				balanceInfo.Wallet.ProgramName, offlineStatus, balanceInfo.Wallet.ProgramType, settings, strategy.GetType().Name);

			// Only the operation part of the returned tuple is used. A null operation yields no
			// operations.
			var (_, operation) = strategy.GetOperation(balanceInfo, context.OrderItems, factory, context.Log);
			if (operation == null)
			{
				return NoOperations;
			}

			return new[] { operation };
		}

		/// <summary>
		/// Integer wallets get the integer calculator and all others the sum calculator. A null
		/// status, or IsOffline not true, selects the online strategy. Only IsOffline true selects
		/// the offline strategy, which also receives the status and the campaign info.
		/// </summary>
		private IPaymentLimitStrategy GetStrategy(IOrderActionContext context, OfflineStatus offlineStatus, bool isInteger, CertificatePaymentActionSettings paymentActionSettings, MarketingCampaignInfo mcInfo)
		{
			IPaymentLimitCalculator calculator = isInteger 
				? (IPaymentLimitCalculator)new IntegerPaymentLimitCalculator() 
				: new SumPaymentLimitCalculator();

			return offlineStatus?.IsOffline != true 
				? (IPaymentLimitStrategy)new OnlineLimitStrategy(paymentActionSettings, calculator, context) 
				: new OfflineLimitStrategy(paymentActionSettings, offlineStatus, context, calculator, context, mcInfo);
		}

		public string GetGuestChequeTemplate()
		{
			return InternalSettings.CurrentSettings.ChequeText;
		}

		public string GetAnonymousChequeTemplate()
		{
			return null;
		}

		public string GetRazorTemplate()
		{
			return null;
		}
	}
}
