/*
 * Builds the cheque model for a print-cheque action, carrying the organization, delivery, guest,
 * certificate and generation mode but no order. Create requires only convertContext and uses
 * null-safe conversion for the parts that may be absent. GetChequePreviewStatic builds the same
 * model from ChequePreviewHelper.
 */
using System;
using System.Text;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Razor.Models.Data;
using Organization = LoyaltyProgramEngine.Razor.Models.Data.Organization;
using Delivery = LoyaltyProgramEngine.Razor.Models.Data.Delivery;
using Guest = LoyaltyProgramEngine.Razor.Models.Data.Guest;
using Certificate = LoyaltyProgramEngine.Razor.Models.Data.Certificate;

namespace LoyaltyProgramEngine.Razor.Models.Cheques
{
    /// <summary>
    /// Чек - печать чека
    /// </summary>
    public sealed class PrintChequeActionCheque: ChequeAndSmsBase, ICheque
    {
        /// <summary>
        /// Kept on this class rather than the base; the setter is private, so the value is fixed
        /// after construction.
        /// </summary>
        public Delivery Delivery { get; private set; }
        public ChequeGenerationMode ChequeGenerationMode { get; }
            
        private PrintChequeActionCheque(Organization organization, ChequeGenerationMode chequeGenerationMode, Delivery delivery, Guest guest, Certificate certificate, ICounterContext counterContext)
            : base(organization, guest, certificate, counterContext)
        {
            Delivery = delivery;
            this.ChequeGenerationMode = chequeGenerationMode;
        }

        public static PrintChequeActionCheque Create(LoyaltyEngineContext engineContext, ConvertContext convertContext)
        {
            // Only convertContext is validated; Order is never read, so a context without an order
            // still produces a cheque.
            if (convertContext == null)
            {
                throw new ArgumentNullException("convertContext");
            }

            return new PrintChequeActionCheque(
                convertContext.ConvertOrGetConverted(engineContext.Organization),
                EnumConverters.Convert(engineContext.ChequeGenerationMode),
                convertContext.NullSafeConvertOrGetConverted(engineContext.Delivery),
                engineContext.Guest != null ? convertContext.NullSafeConvertOrGetConverted(engineContext.Guest, engineContext.GetMagnetCards(), engineContext.GetBalanceInfos(true)) : null,
                convertContext.NullSafeConvertOrGetConverted(engineContext.Certificate),
                engineContext);
        }

        /// <summary>
        /// isWithGuest controls whether the preview guest is passed; the preview certificate and
        /// delivery are always included.
        /// </summary>
        public static PrintChequeActionCheque GetChequePreviewStatic(ChequeGenerationMode chequeGenerationMode, PrintChequeSettings settings, bool isWithGuest = true)
        {
            return new PrintChequeActionCheque(
                ChequePreviewHelper.Organization,
                chequeGenerationMode,
                ChequePreviewHelper.Delivery,
                isWithGuest ? ChequePreviewHelper.Guest : null,
                ChequePreviewHelper.Certificate,
                ChequePreviewHelper.CounterContext);
        }
    }
}
