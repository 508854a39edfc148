/*
 * Turns loyalty-engine data into cheque, SMS, push and webhook texts by building a model object
 * and running an action's Razor template on it through the injected IPrintService. Each public
 * method first picks a template, and only when it is not blank does it build the model, through
 * private factories that switch on the action's concrete type. The preview methods use sample
 * models instead of a live context. Wherever the engine context is cast, it must be a
 * LoyaltyEngineContext, and each ConvertContext made here comes from an organization's currency.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Actions.Skif;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Razor.Models;
using LoyaltyProgramEngine.Razor.Models.Cheques;
using LoyaltyProgramEngine.WalletOperations;
using ChequeGenerationMode = LoyaltyProgramEngine.Context.ChequeGenerationMode;

namespace LoyaltyProgramEngine.Razor
{
	/// <summary>
	/// The engine's print service: builds each text's model (Razor/Models) from the engine context
	/// and the action's operations, and runs the action's template on it through the print service
	/// (<see cref="RazorPrintService"/>). A template that fails to compile or run gives no text (the
	/// print service logs it); an empty template gives none either.
	/// </summary>
	public class LoyaltyEnginePrintService : ILoyaltyEnginePrintService
	{
		/// <summary>
		/// Runs every template; the constructor rejects null.
		/// </summary>
		private readonly IPrintService printService;

		public LoyaltyEnginePrintService(IPrintService printService)
		{
			this.printService = printService ?? throw new ArgumentNullException(nameof(printService));
		}

		/// <summary>
		/// One text per model: a payment's per payment operation, a top-up's per top-up operation, the
		/// print-cheque action's one. Without a guest the anonymous template is used, or the guest's
		/// when the action has none.
		/// </summary>
		public string GetCheque(IChequeAction action, IOrderActionContext engineContext, ICollection<BaseOperation> appliedOperations)
		{
			// The template is chosen before any model is built, so a blank template returns null
			// without casting the context or reading the operations.
			var template = GetChequeTemplate(action, engineContext.Guest != null);
			if (template.IsNullOrWhiteSpace())
			{
				return null;
			}

			// Any other IOrderActionContext implementation throws InvalidCastException here.
			var context = (LoyaltyEngineContext)engineContext;
			var convertContext = new ConvertContext(context.Organization.Currency);
			// There is one model per matching operation, so two CanPayFromBalanceOperation items
			// give two texts. The Select is lazy and runs when string.Join enumerates it.
			var texts = GetChequeModels(action, context, convertContext, appliedOperations).Select(model => printService.RunTemplate(model, template));
			// Null or blank texts are dropped before joining. With no models, or with every text
			// dropped, the result is an empty string rather than null.
			return string.Join(Environment.NewLine, texts.Where(text => !text.IsNullOrWhiteSpace()));
		}

		public string GetUpsellingSuggestion(IOrderActionContext engineContext, string template)
		{
			// The context cast inside the lambda happens only once Run has found the template
			// non-blank.
			return Run(template, () => UpsellingTipSuggestion.Create((LoyaltyEngineContext)engineContext, NewConvertContext(engineContext)));
		}

		public string GetPayFromBalanceSmsText(IOrderActionContext engineContext, CanPayFromBalanceOperation operation)
		{
			// The action is looked up by the operation's ActionId. When no binding holds it,
			// GetPaymentSettings gets null and the day, week and month limits reach the model as
			// null.
			return Run(operation.SmsTemplate, () => CreatePaymentSms(engineContext, operation, FindAction(engineContext, operation.ActionId)));
		}

		public string GetPayFromBalancePushText(IOrderActionContext engineContext, CanPayFromBalanceOperation operation)
		{
			// Builds the same model as the SMS text; only the template differs, since the
			// operation's push template is used.
			return Run(operation.PushTemplate, () => CreatePaymentSms(engineContext, operation, FindAction(engineContext, operation.ActionId)));
		}

		public string GetSmsText(IOrderActionContext engineContext, string template)
		{
			return Run(template, () => CreateSmsModel(engineContext));
		}

		public string GetSmsText(IOrderActionContext engineContext, ICustomSmsAction action, BaseOperation operation)
		{
			// The model depends on the action's concrete type; CreateActionSms lists which types
			// have one.
			return Run(action.GetSmsTemplate(), () => CreateActionSms(action, engineContext, operation));
		}

		public string GetSmsText(IGuestCounterLoyaltyContext engineContext, ILoyaltyOrganization loyaltyOrganization, Guest guest,
			ICollection<MagnetCard> magnetCards, ICollection<IPaymentBalanceInfo> userWallets, string template)
		{
			// In this guest-counter form the caller supplies the guest, cards and wallets, and the
			// model gets a null order.
			return Run(template, () => new SmsActionRazorModel(new ConvertContext(loyaltyOrganization.Currency), engineContext, loyaltyOrganization, guest, magnetCards, userWallets, null));
		}

		public string GetWebHookText(IOrderActionContext engineContext, string template)
		{
			// Webhook texts reuse the SMS model, so a webhook template sees the same members as an
			// SMS template.
			return GetSmsText(engineContext, template);
		}

		public string GetWebHookText(IOrderActionContext engineContext, ICustomWebHookAction action, BaseOperation operation)
		{
			// Runs the action's push template on the same model that CreateActionSms builds for
			// SMS.
			return Run(action.GetPushTemplate(), () => CreateActionSms(action, engineContext, operation));
		}

		public string GetWebHookText(IGuestCounterLoyaltyContext engineContext, ILoyaltyOrganization loyaltyOrganization, Guest guest,
			ICollection<MagnetCard> magnetCards, ICollection<IPaymentBalanceInfo> userWallets, string template)
		{
			return GetSmsText(engineContext, loyaltyOrganization, guest, magnetCards, userWallets, template);
		}

		/// <summary>
		/// The action's cheque template run on the sample data of <see cref="ChequePreviewHelper"/>.
		/// </summary>
		public string GetChequePreview(Organization organization, IChequeAction action, ChequeGenerationMode chequeGenerationMode,
			bool withGuest, ProgramType programType)
		{
			// The Context mode is converted to the Models enum that the sample builders take.
			return Run(GetChequeTemplate(action, withGuest), () => GetChequePreviewModel(action, chequeGenerationMode.Convert(), withGuest));
		}

		/// <summary>
		/// The SMS and push actions' template runs on a sample guest of the organization; the others'
		/// on their cheque's sample data, which has every member of their SMS model.
		/// </summary>
		public string GetRazorTemplatePreview(Organization organization, IRazorTemplateAction action, ProgramType programType)
		{
			// Every call gets a new random guest id and empty card and wallet lists. Any other
			// action must be an IChequeAction, or the cast throws; it is previewed in Bill mode
			// with a guest.
			return Run(action.GetRazorTemplate(), () => action is SendSmsAction || action is SendPushAction
				? new SmsActionRazorModel(new ConvertContext(organization.Currency), new ChequePreviewCounterContext(), organization,
					new Guest(Guid.NewGuid(), null, "guestName", "guestLastName", Sex.NotSpecified, null, null, new List<GuestCategory>(), null, null, SourceOfChange.Unknown),
					new List<MagnetCard>(), new List<IPaymentBalanceInfo>(), null)
				: GetChequePreviewModel((IChequeAction)action, Models.ChequeGenerationMode.Bill, true));
		}

		/// <summary>
		/// Gives the model type a cheque template is built against; for the listed kinds it matches
		/// what GetChequeModels builds.
		/// </summary>
		public Type GetChequeModelType(IChequeAction action)
		{
			switch (action)
			{
				case PrintChequeAction _:
					return typeof(PrintChequeActionCheque);
				case PaymentAction _:
				case CertificatePaymentAction _:
					return typeof(PaymentActionCheque);
				case RefillWalletPercentAction _:
					return typeof(RefillWalletPercentActionCheque);
				case AdditionalBonusFixedSumAction _:
					return typeof(AdditionalBonusFixedSumActionCheque);
				default:
					throw new NotSupportedException($"No cheque model for {action.GetType().Name}.");
			}
		}

		/// <summary>
		/// Payment, refill and bonus actions get their Sms model types here rather than their
		/// cheque ones. SMS and push actions share SmsActionRazorModel, and print-cheque keeps its
		/// cheque model.
		/// </summary>
		public Type GetRazorTemplateModelType(IRazorTemplateAction action)
		{
			switch (action)
			{
				case SendSmsAction _:
				case SendPushAction _:
					return typeof(SmsActionRazorModel);
				case PrintChequeAction _:
					return typeof(PrintChequeActionCheque);
				case PaymentAction _:
				case CertificatePaymentAction _:
					return typeof(PaymentActionSms);
				case RefillWalletPercentAction _:
					return typeof(RefillWalletPercentActionSms);
				case AdditionalBonusFixedSumAction _:
					return typeof(AdditionalBonusFixedSumActionSms);
				default:
					throw new NotSupportedException($"No template model for {action.GetType().Name}.");
			}
		}

		/// <summary>
		/// The model factory is a delegate, so it runs only for a non-blank template; a null or
		/// whitespace template gives null and builds nothing.
		/// </summary>
		private string Run(string template, Func<object> createModel)
		{
			return template.IsNullOrWhiteSpace() ? null : printService.RunTemplate(createModel(), template);
		}

		private static string GetChequeTemplate(IChequeAction action, bool withGuest)
		{
			// Parsed as withGuest ? guest : (anonymous ?? guest). With a guest, the guest template
			// wins even if an anonymous one exists. Without a guest, a null anonymous template
			// falls back to the guest one, but an empty non-null one does not.
			return withGuest ? action.GetGuestChequeTemplate() : action.GetAnonymousChequeTemplate() ?? action.GetGuestChequeTemplate();
		}

		private static ConvertContext NewConvertContext(IOrderActionContext engineContext)
		{
			return new ConvertContext(engineContext.Organization.Currency);
		}

		/// <summary>
		/// Operations of other types are ignored, and the lists are built at once. An action
		/// matched by no case, PrintChequeAction included, gets a single print-cheque model
		/// whatever the operations are.
		/// </summary>
		private static IEnumerable<object> GetChequeModels(IChequeAction action, LoyaltyEngineContext context, ConvertContext convertContext, ICollection<BaseOperation> operations)
		{
			switch (action)
			{
				case PaymentAction _:
				case CertificatePaymentAction _:
					// Settings are null for an action based on neither settings type; all three
					// limits are then null.
					var settings = GetPaymentSettings(action);
					return operations.OfType<CanPayFromBalanceOperation>()
						.Select(operation => PaymentActionCheque.Create(context, convertContext, operation, settings?.DayLimit, settings?.WeekLimit, settings?.MonthLimit))
						.ToList();
				// Refill and bonus both read AddMoneyInWalletOperation; only the refill model also
				// gets the action's percent.
				case RefillWalletPercentAction refill:
					return operations.OfType<AddMoneyInWalletOperation>()
						.Select(operation => RefillWalletPercentActionCheque.Create(context, convertContext, operation.Sum, refill.GetRefillPercent(), operation.Wallet))
						.ToList();
				case AdditionalBonusFixedSumAction _:
					return operations.OfType<AddMoneyInWalletOperation>()
						.Select(operation => AdditionalBonusFixedSumActionCheque.Create(context, convertContext, operation.Sum, operation.Wallet))
						.ToList();
				default:
					return new object[] { PrintChequeActionCheque.Create(context, convertContext) };
			}
		}

		/// <summary>
		/// Unlike GetChequeModels, this builds from the action's current settings with static
		/// sample builders, and an unlisted action throws.
		/// </summary>
		private static object GetChequePreviewModel(IChequeAction action, Models.ChequeGenerationMode mode, bool withGuest)
		{
			switch (action)
			{
				case PaymentAction _:
				case CertificatePaymentAction _:
					return PaymentActionCheque.GetChequePreviewStatic(mode, GetPaymentSettings(action), withGuest);
				case RefillWalletPercentAction refill:
					return RefillWalletPercentActionCheque.GetChequePreviewStatic(mode, refill.Settings.CurrentSettings, withGuest);
				case AdditionalBonusFixedSumAction bonus:
					return AdditionalBonusFixedSumActionCheque.GetChequePreviewStatic(mode, bonus.Settings.CurrentSettings, withGuest);
				case PrintChequeAction print:
					return PrintChequeActionCheque.GetChequePreviewStatic(mode, print.Settings.CurrentSettings, withGuest);
				default:
					throw new NotSupportedException($"No cheque model for {action.GetType().Name}.");
			}
		}

		/// <summary>
		/// The operation is cast to the type each model needs, so an operation of another type
		/// throws InvalidCastException; an unlisted action throws NotSupportedException.
		/// </summary>
		private static object CreateActionSms(IAction action, IOrderActionContext engineContext, BaseOperation operation)
		{
			switch (action)
			{
				case RefillWalletPercentAction refill:
					return RefillWalletPercentActionSms.Create(engineContext, NewConvertContext(engineContext), (ICustomSmsOperation)operation, refill.GetRefillPercent());
				case AdditionalBonusFixedSumAction _:
					return AdditionalBonusFixedSumActionSms.Create(engineContext, NewConvertContext(engineContext), (ICustomSmsOperation)operation);
				case PaymentAction _:
					return CreatePaymentSms(engineContext, (CanPayFromBalanceOperation)operation, action);
				default:
					throw new NotSupportedException($"No SMS model for {action.GetType().Name}.");
			}
		}

		private static PaymentActionSms CreatePaymentSms(IOrderActionContext engineContext, CanPayFromBalanceOperation operation, IAction action)
		{
			var settings = GetPaymentSettings(action);
			return PaymentActionSms.Create(engineContext, NewConvertContext(engineContext), operation, settings?.DayLimit, settings?.WeekLimit, settings?.MonthLimit);
		}

		private static SmsActionRazorModel CreateSmsModel(IOrderActionContext engineContext)
		{
			// Cards and balances are fetched only when there is a guest; an anonymous order passes
			// null for both.
			var withGuest = engineContext.Guest != null;
			return new SmsActionRazorModel(NewConvertContext(engineContext), engineContext, engineContext.Organization, engineContext.Guest,
				withGuest ? engineContext.GetMagnetCards() : null, withGuest ? engineContext.GetBalanceInfos(true) : null, engineContext.Order);
		}

		private static IAction FindAction(IOrderActionContext engineContext, Guid actionId)
		{
			// Scans every binding's actions in order and returns the first with the id, or null
			// when none matches.
			return ((LoyaltyEngineContext)engineContext).Bindings.SelectMany(binding => binding.Actions).FirstOrDefault(action => action.Id == actionId);
		}

		/// <summary>
		/// The day, week and month limits a payment's model shows come from its action's settings.
		/// </summary>
		private static IPaymentActionSettings GetPaymentSettings(IAction action)
		{
			// Each as-cast yields null for a non-matching action. A payment action therefore gets
			// PaymentActionSettings, a certificate payment gets CertificatePaymentActionSettings,
			// and anything else gets null.
			return (IPaymentActionSettings)(action as BaseAction<PaymentActionSettings>)?.Settings.CurrentSettings
				?? (action as BaseAction<CertificatePaymentActionSettings>)?.Settings.CurrentSettings;
		}
	}
}
