/*
 * Produces text for cheques, SMS, webhooks, upsell suggestions and previews. Order-based methods
 * take an IOrderActionContext, while the guest-counter overloads of GetSmsText and GetWebHookText
 * take the organization, guest, cards and wallets explicitly along with a template. The preview
 * methods work from an Organization and ProgramType with no order context, and the two ModelType
 * methods return the Type tied to a cheque or Razor action.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine
{
    public interface ILoyaltyEnginePrintService
    {
        string GetCheque(IChequeAction action, IOrderActionContext engineContext, ICollection<BaseOperation> appliedOperations);

        string GetUpsellingSuggestion(IOrderActionContext engineContext, string template);

        string GetPayFromBalanceSmsText(IOrderActionContext engineContext, CanPayFromBalanceOperation operation);

        /// <summary>
        /// There are three overloads: a raw template, a custom SMS action with its operation, or
        /// the guest-counter form below.
        /// </summary>
        string GetSmsText(IOrderActionContext engineContext, string template);

        string GetSmsText(IOrderActionContext engineContext, ICustomSmsAction action, BaseOperation operation);

        string GetSmsText(IGuestCounterLoyaltyContext engineContext, ILoyaltyOrganization loyaltyOrganization, Guest guest,
            ICollection<MagnetCard> magnetCards, ICollection<IPaymentBalanceInfo> userWallets, string template);

        string GetPayFromBalancePushText(IOrderActionContext engineContext, CanPayFromBalanceOperation operation);

        /// <summary>
        /// Mirrors the three GetSmsText overloads, producing webhook text instead.
        /// </summary>
        string GetWebHookText(IOrderActionContext engineContext, string template);

        string GetWebHookText(IOrderActionContext engineContext, ICustomWebHookAction action, BaseOperation operation);

        string GetWebHookText(IGuestCounterLoyaltyContext engineContext, ILoyaltyOrganization loyaltyOrganization, Guest guest,
            ICollection<MagnetCard> magnetCards, ICollection<IPaymentBalanceInfo> userWallets, string template);

        string GetChequePreview(Organization organization, IChequeAction action, ChequeGenerationMode chequeGenerationMode,
            bool withGuest, ProgramType programType);

        string GetRazorTemplatePreview(Organization organization, IRazorTemplateAction action, ProgramType programType);

        Type GetChequeModelType(IChequeAction action);

        Type GetRazorTemplateModelType(IRazorTemplateAction action);
    }
}
