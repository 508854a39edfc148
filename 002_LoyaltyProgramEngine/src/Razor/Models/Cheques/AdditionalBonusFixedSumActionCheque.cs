/*
 * Builds the cheque model for a fixed-sum bonus accrual, either from a live engine context or from
 * fixed preview data. Create checks its inputs, converts the organization, order, delivery, guest
 * and wallet through convertContext, and passes engineContext on as the counter context.
 * GetChequePreviewStatic fills the same constructor from ChequePreviewHelper.
 */
using System;
using System.Linq;
using System.Text;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Actions.Skif;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Razor.Models.Data;
using Brarovo.Framework.Common;
using Organization = LoyaltyProgramEngine.Razor.Models.Data.Organization;
using Order = LoyaltyProgramEngine.Razor.Models.Data.Order;
using Delivery = LoyaltyProgramEngine.Razor.Models.Data.Delivery;
using Guest = LoyaltyProgramEngine.Razor.Models.Data.Guest;

namespace LoyaltyProgramEngine.Razor.Models.Cheques
{
    /// <summary>
    /// Чек для действия - начисление доп. бонусов фикс. суммой.
    /// </summary>
    public sealed class AdditionalBonusFixedSumActionCheque: RefillChequeAndSmsBase, ICheque
    {
        public ChequeGenerationMode ChequeGenerationMode { get; }

        /// <summary>
        /// Private, so instances come only from the two factory methods; every value except the
        /// generation mode goes to RefillChequeAndSmsBase.
        /// </summary>
        private AdditionalBonusFixedSumActionCheque(Organization organization, ChequeGenerationMode chequeGenerationMode, Order order, Delivery delivery, Guest guest, decimal sum, Wallet wallet, ICounterContext counterContext)
            : base(delivery, sum, wallet, organization, order, guest, counterContext)
        {
            this.ChequeGenerationMode = chequeGenerationMode;
        }

        public static AdditionalBonusFixedSumActionCheque Create(LoyaltyEngineContext engineContext, ConvertContext convertContext, decimal sum, WalletInfo walletInfo)
        {
            // convertContext is checked first; a null engineContext instead fails with
            // NullReferenceException on the Order check below.
            if (convertContext == null)
            {
                throw new ArgumentNullException("convertContext");
            }

            if (engineContext.Order == null)
            {
                throw new ArgumentException("EngineContext.Order can't be null.", "Order");
            }
            // Unlike the order and guest, the delivery may be absent, so it goes through the
            // null-safe conversion.
            if (engineContext.Guest == null)
            {
                throw new ArgumentException("EngineContext.Guest can't be null.", "Guest");
            }

            // Guest conversion also takes the results of GetMagnetCards and GetBalanceInfos(true)
            // from engineContext.
            return new AdditionalBonusFixedSumActionCheque(
                convertContext.ConvertOrGetConverted(engineContext.Organization),
                EnumConverters.Convert(engineContext.ChequeGenerationMode),
                convertContext.ConvertOrGetConverted(engineContext.Order),
                convertContext.NullSafeConvertOrGetConverted(engineContext.Delivery),
                convertContext.ConvertOrGetConverted(engineContext.Guest, engineContext.GetMagnetCards(), engineContext.GetBalanceInfos(true)),
                sum,
                convertContext.ConvertOrGetConverted(walletInfo),
                engineContext);
        }

        /// <summary>
        /// Uses preview data with a fixed accrual sum of 100 to render a sample cheque.
        /// </summary>
        public static AdditionalBonusFixedSumActionCheque GetChequePreviewStatic(ChequeGenerationMode chequeGenerationMode, AdditionalBonusFixedSumSettings settings, bool isWithGuest = true)
        {
            return new AdditionalBonusFixedSumActionCheque(
                ChequePreviewHelper.Organization,
                chequeGenerationMode,
                ChequePreviewHelper.Order,
                ChequePreviewHelper.Delivery,
                ChequePreviewHelper.Guest,
                100,
                ChequePreviewHelper.Wallet,
                ChequePreviewHelper.CounterContext);
        }
    }
}
