/*
 * Builds the cheque model for a payment from a wallet balance, either from a live engine context
 * or from preview data. Create validates its inputs, converts the context parts through
 * convertContext, wraps the balance operation with its day, week and month limits, and takes the
 * payment sum from the engine context's wallet transactions. GetChequePreviewStatic uses
 * ChequePreviewHelper values instead.
 */
using System;
using System.Linq;
using System.Text;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Actions.Skif;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Razor.Models.Data;
using Brarovo.Framework.Common;
using Organization = LoyaltyProgramEngine.Razor.Models.Data.Organization;
using Order = LoyaltyProgramEngine.Razor.Models.Data.Order;
using Delivery = LoyaltyProgramEngine.Razor.Models.Data.Delivery;
using Guest = LoyaltyProgramEngine.Razor.Models.Data.Guest;
using Certificate = LoyaltyProgramEngine.Razor.Models.Data.Certificate;

namespace LoyaltyProgramEngine.Razor.Models.Cheques
{
    /// <summary>
    /// Чек с оплатами.
    /// </summary>
    public sealed class PaymentActionCheque: PaymentActionChequeAndSmsBase, ICheque
    {
        public ChequeGenerationMode ChequeGenerationMode { get;  }

        /// <summary>
        /// Private; paymentSum and every other value except the generation mode go to
        /// PaymentActionChequeAndSmsBase.
        /// </summary>
        private PaymentActionCheque(
            Organization organization,
            ChequeGenerationMode chequeGenerationMode,
            Order order,
            Delivery delivery,
            Guest guest,
            Certificate certificate,
            PayFromBalanceOperation operation,
            ICounterContext counterContext,
            decimal paymentSum)
            : base(organization, order, delivery, guest, certificate, operation, counterContext, paymentSum)
        {
            this.ChequeGenerationMode = chequeGenerationMode;
        }

        /// <summary>
        /// Internal, unlike the other factory methods, so only code in this assembly can create
        /// payment cheques from a context.
        /// </summary>
        internal static PaymentActionCheque Create(
            LoyaltyEngineContext engineContext,
            ConvertContext convertContext,
            CanPayFromBalanceOperation payFromBalanceOperation,
            decimal? dayLimit,
            decimal? weekLimit,
            decimal? monthLimit)
        {
            if (convertContext == null)
            {
                throw new ArgumentNullException("convertContext");
            }

            if (engineContext.Order == null)
            {
                throw new ArgumentException("EngineContext.Order can't be null.", "Order");
            }
            // A payment needs a payer: either a guest or a certificate must be present, and one of
            // them may be null.
            if (engineContext.Guest == null && engineContext.Certificate == null)
            {
                throw new ArgumentException("EngineContext.Guest and EngineContext.Certificate can't be null at the same time.", "Guest");
            }
            // Checked before construction because its Wallet is dereferenced below to get the
            // program type and id.
            if (payFromBalanceOperation == null)
            {
                throw new ArgumentNullException("payFromBalanceOperation");
            }

            return new PaymentActionCheque(
                convertContext.ConvertOrGetConverted(engineContext.Organization),
                EnumConverters.Convert(engineContext.ChequeGenerationMode),
                convertContext.ConvertOrGetConverted(engineContext.Order),
                convertContext.NullSafeConvertOrGetConverted(engineContext.Delivery),
                engineContext.Guest == null ?
                    null :
                    convertContext.ConvertOrGetConverted(engineContext.Guest, engineContext.GetMagnetCards(), engineContext.GetBalanceInfos(true)),
                convertContext.NullSafeConvertOrGetConverted(engineContext.Certificate),
                new PayFromBalanceOperation(convertContext, payFromBalanceOperation, dayLimit, weekLimit, monthLimit),
                engineContext,
                engineContext.GetPayFromWalletTransactionsSumOrCount(payFromBalanceOperation.Wallet.ProgramType, payFromBalanceOperation.Wallet.Id, true, out _));
        }

        /// <summary>
        /// Builds a preview with a payment sum of -100; isWithGuest decides whether the preview
        /// guest is included, while the preview certificate is always passed.
        /// </summary>
        public static PaymentActionCheque GetChequePreviewStatic(ChequeGenerationMode chequeGenerationMode, IPaymentActionSettings settings, bool isWithGuest = true)
        {
            return new PaymentActionCheque(
                ChequePreviewHelper.Organization,
                chequeGenerationMode,
                ChequePreviewHelper.Order,
                ChequePreviewHelper.Delivery,
                isWithGuest ? ChequePreviewHelper.Guest : null,
                ChequePreviewHelper.Certificate,
                ChequePreviewHelper.PayFromBalanceOperation,
                ChequePreviewHelper.CounterContext,
                -100);
        }
    }
}
