using System.Collections.Generic;
using LoyaltyProgramEngine.Actions.Payment;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Properties;

namespace LoyaltyProgramEngine.Actions
{
	/// <summary>
	/// The action of an overdraft binding: how far the campaign's payments may go while the host is
	/// offline. The context adds up the overdrafts of the satisfied bindings (see
	/// <see cref="LoyaltyEngine.CalculateOverdraftLimit"/>).
	/// </summary>
	public class EnableOverdraftAction : BaseAction<EnableOverdraftActionSettings>, IOrderAction
	{
		public IEnumerable<BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory)
		{
			var settings = InternalSettings.CurrentSettings;
			decimal? sum;
			switch (settings.Mode)
			{
				case OverdraftMode.EnabledWithoutLimit:
					sum = null;
					break;
				case OverdraftMode.EnableWithLastKnownBalanceSum:
					var balanceInfo = factory.WalletId == null ? null
						: context.Certificate != null ? context.GetCertificateBalanceInfo(context.GuestId, context.Certificate.Id, factory.WalletId.Value)
						: context.GuestId != null ? context.GetBalanceInfo(context.GuestId, factory.WalletId.Value)
						: null;
					sum = balanceInfo == null || balanceInfo.Balance < 0 ? 0 : balanceInfo.Balance;
					break;
				default:
					if (settings.Sum == null)
					{
						context.Log.Warn($"{factory.LogPrefix}{Resources.OverdraftEnabledWithLimitSumCantBeEmpty}");
						return NoOperations;
					}
					sum = settings.Sum;
					break;
			}
			return new[] { factory.UpdateMarketingCampaignInfo(new EnableOverdraftOperation(sum, Id)) };
		}
	}
}
