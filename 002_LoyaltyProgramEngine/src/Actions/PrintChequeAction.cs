/*
 * Cheque-printing action that creates no order operations and only supplies templates. Guest and
 * Razor templates use GuestChequeText, and anonymous cheques use AnonymousChequeText. It supports
 * split bills and never changes the order sum.
 */
namespace LoyaltyProgramEngine.Actions
{
	using System.Collections.Generic;
	using LoyaltyProgramEngine.Context;
	using LoyaltyProgramEngine.Operations;

	public abstract class BasePrintChequeAction : BaseAction<PrintChequeSettings>
	{
		protected BasePrintChequeAction()
		{
		}
	}

	public sealed class PrintChequeSettings : IActionConditionSettings
	{
		public string GuestChequeText { get; set; }

		public string AnonymousChequeText { get; set; }
	}

	public class PrintChequeAction : BasePrintChequeAction, IChequeAction, IRazorTemplateAction, IOrderAction
	{
		public bool ChangesOrderSum => false;

		public override bool SupportsSplitBill => true;

		/// <summary>
		/// Returns the shared empty result, so this action affects only cheque output.
		/// </summary>
		public IEnumerable<BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory)
		{
			return NoOperations;
		}

		public string GetGuestChequeTemplate()
		{
			return InternalSettings.CurrentSettings.GuestChequeText;
		}

		public string GetAnonymousChequeTemplate()
		{
			return InternalSettings.CurrentSettings.AnonymousChequeText;
		}

		public string GetRazorTemplate()
		{
			return InternalSettings.CurrentSettings.GuestChequeText;
		}
	}
}
