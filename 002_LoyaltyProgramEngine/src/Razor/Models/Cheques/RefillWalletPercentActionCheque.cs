/*
 * Cheque model for a percentage refill of a wallet. It adds the percent and the cheque generation
 * mode to the refill base, which computes the balances. Create builds the model from a live engine
 * context, with the sum and percent passed in as already computed. GetChequePreviewStatic builds
 * one from the ChequePreviewHelper samples for previewing a template.
 */
using System;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Razor.Models.Data;
using Brarovo.Framework.Common.Currency;
using Organization = LoyaltyProgramEngine.Razor.Models.Data.Organization;
using Order = LoyaltyProgramEngine.Razor.Models.Data.Order;
using Delivery = LoyaltyProgramEngine.Razor.Models.Data.Delivery;
using Guest = LoyaltyProgramEngine.Razor.Models.Data.Guest;

namespace LoyaltyProgramEngine.Razor.Models.Cheques {
	public sealed class RefillWalletPercentActionCheque : RefillChequeAndSmsBase, ICheque {
		public decimal Percent { get; private set; }

		/// <summary>
		/// Set once in the constructor from the converted engine mode, or from the caller in the
		/// preview.
		/// </summary>
		public ChequeGenerationMode ChequeGenerationMode { get; }

		private RefillWalletPercentActionCheque(Organization organization, ChequeGenerationMode chequeGenerationMode, Order order, Delivery delivery, Guest guest, decimal sum, decimal percent, Wallet wallet, ICounterContext counterContext) : base(delivery, sum, wallet, organization, order, guest, counterContext) {
			ChequeGenerationMode = chequeGenerationMode;
			Percent = percent;
		}

		/// <summary>
		/// Create does not derive the sum from refillPercent. Both are used as given, and only the
		/// sum changes the balance after.
		/// </summary>
		public static RefillWalletPercentActionCheque Create(LoyaltyEngineContext engineContext, ConvertContext convertContext, decimal sum, decimal refillPercent, WalletInfo walletInfo) {
			if (convertContext == null) {
				throw new ArgumentNullException("convertContext");
			}
			if (engineContext.Order == null) {
				throw new ArgumentException("EngineContext.Order can't be null.", "Order");
			}
			if (engineContext.Guest == null) {
				throw new ArgumentException("EngineContext.Guest can't be null.", "Guest");
			}
			// The engine's ChequeGenerationMode is converted to the model enum with EnumConverters
			// before the constructor is called.
			return new RefillWalletPercentActionCheque(convertContext.ConvertOrGetConverted(engineContext.Organization), EnumConverters.Convert(engineContext.ChequeGenerationMode), convertContext.ConvertOrGetConverted(engineContext.Order), convertContext.NullSafeConvertOrGetConverted(engineContext.Delivery), convertContext.ConvertOrGetConverted(engineContext.Guest, engineContext.GetMagnetCards(), engineContext.GetBalanceInfos(true)), sum, refillPercent, convertContext.ConvertOrGetConverted(walletInfo), engineContext);
		}

		/// <summary>
		/// The preview uses a fixed sum of 100 and a percent of 2. The balance after is therefore
		/// the sample balance before plus 100.
		/// </summary>
		public static RefillWalletPercentActionCheque GetChequePreviewStatic(ChequeGenerationMode chequeGenerationMode, RefillWalletPercentSettings settings, bool isWithGuest = true) {
			return new RefillWalletPercentActionCheque(ChequePreviewHelper.Organization, chequeGenerationMode, ChequePreviewHelper.Order, ChequePreviewHelper.Delivery, ChequePreviewHelper.Guest, 100, 2, ChequePreviewHelper.Wallet, ChequePreviewHelper.CounterContext);
		}
	}
}
