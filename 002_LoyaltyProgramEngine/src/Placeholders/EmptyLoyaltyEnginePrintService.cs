/*
 * Print service that produces nothing. Each of its fourteen methods, covering cheques, previews,
 * SMS, push and webhook texts and template model types, throws PrintServiceNotImplementedException
 * with the same message. Callers can catch that type to tell this case apart. Catching
 * NotImplementedException, which it derives from, catches it along with other unimplemented
 * members.
 */
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;
using System;
using System.Collections.Generic;
using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Placeholders
{
    public class EmptyLoyaltyEnginePrintService : ILoyaltyEnginePrintService
	{
		/// <summary>
		/// One shared message is used for every throw in this class, so logs show the same reason
		/// whichever method was called.
		/// </summary>
		private const string RazorExceptionReason = "Function is temporary not implemented due to Razor unavailability on current platform";

		/// <summary>
		/// The exception is thrown before any argument is read, so a null action, context or
		/// operation list makes no difference.
		/// </summary>
		public string GetCheque(IChequeAction action, IOrderActionContext engineContext, ICollection<BaseOperation> appliedOperations)
		{
			throw new PrintServiceNotImplementedException(RazorExceptionReason);
		}

		public string GetUpsellingSuggestion(IOrderActionContext engineContext, string template)
		{
			throw new PrintServiceNotImplementedException(RazorExceptionReason);
		}

		public string GetPayFromBalanceSmsText(IOrderActionContext engineContext, CanPayFromBalanceOperation operation)
		{
			throw new PrintServiceNotImplementedException(RazorExceptionReason);
		}

		public string GetSmsText(IOrderActionContext engineContext, string template)
		{
			throw new PrintServiceNotImplementedException(RazorExceptionReason);
		}

		/// <summary>
		/// The three GetSmsText overloads and the three GetWebHookText overloads behave alike: none
		/// builds text, and each throws.
		/// </summary>
		public string GetSmsText(IOrderActionContext engineContext, ICustomSmsAction action, BaseOperation operation)
		{
			throw new PrintServiceNotImplementedException(RazorExceptionReason);
		}

		public string GetSmsText(IGuestCounterLoyaltyContext engineContext, ILoyaltyOrganization loyaltyOrganization, Guest guest, ICollection<MagnetCard> magnetCards, ICollection<IPaymentBalanceInfo> userWallets, string template)
		{
			throw new PrintServiceNotImplementedException(RazorExceptionReason);
		}

		public string GetPayFromBalancePushText(IOrderActionContext engineContext, CanPayFromBalanceOperation operation)
		{
			throw new PrintServiceNotImplementedException(RazorExceptionReason);
		}

		public string GetWebHookText(IOrderActionContext engineContext, string template)
		{
			throw new PrintServiceNotImplementedException(RazorExceptionReason);
		}

		public string GetWebHookText(IOrderActionContext engineContext, ICustomWebHookAction action, BaseOperation operation)
		{
			throw new PrintServiceNotImplementedException(RazorExceptionReason);
		}

		public string GetWebHookText(IGuestCounterLoyaltyContext engineContext, ILoyaltyOrganization loyaltyOrganization, Guest guest, ICollection<MagnetCard> magnetCards, ICollection<IPaymentBalanceInfo> userWallets, string template)
		{
			throw new PrintServiceNotImplementedException(RazorExceptionReason);
		}

        /// <summary>
        /// The preview methods take an organization and a program type but, like the rest, throw at
        /// once.
        /// </summary>
        public string GetChequePreview(Organization organization, IChequeAction action, ChequeGenerationMode chequeGenerationMode, bool withGuest, ProgramType programType)
		{
			throw new PrintServiceNotImplementedException(RazorExceptionReason);
		}

		public string GetRazorTemplatePreview(Organization organization, IRazorTemplateAction action, ProgramType programType)
		{
			throw new PrintServiceNotImplementedException(RazorExceptionReason);
		}

		/// <summary>
		/// Even the type lookups throw instead of returning null, so callers expecting a model type
		/// get an exception.
		/// </summary>
		public Type GetChequeModelType(IChequeAction action)
		{
			throw new PrintServiceNotImplementedException(RazorExceptionReason);
		}

		public Type GetRazorTemplateModelType(IRazorTemplateAction action)
		{
			throw new PrintServiceNotImplementedException(RazorExceptionReason);
		}
	}

	/// <summary>
	/// Derives from NotImplementedException and adds nothing but the three usual constructors, so
	/// its only role is to be caught by type.
	/// </summary>
	public class PrintServiceNotImplementedException: NotImplementedException
	{
		public PrintServiceNotImplementedException()
		{
		}

		public PrintServiceNotImplementedException (string message): base(message)
		{
		}

		public PrintServiceNotImplementedException (string message, Exception inner): base(message, inner)
		{
		}
	}
}
