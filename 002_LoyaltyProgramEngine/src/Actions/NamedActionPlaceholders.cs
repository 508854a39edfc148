namespace LoyaltyProgramEngine.Actions
{
	// Minimal declarations of the actions the engine's priority rules and context name: only the
	// members they read. The actions themselves are still to be written.

	public class SpecialPriceAction
	{
		public int Priority { get; set; }
	}

	public class OrderPercentIncreaseAction
	{
		public bool CombineWithDiscounts { get; set; }
	}

	public class OrderPercentDiscountAction
	{
	}

	public class OrderFixedSumDiscountAction
	{
	}

	public class OrderFixedSumIncreaseAction
	{
	}

	public class DynamicDiscountAction
	{
	}

	public class AdditionalBonusFixedSumAction
	{
	}

	public class SendSmsAction : BaseSendSmsAction
	{
	}

	public class SendPushAction : BaseSendPushAction
	{
	}

	public class SetGuestCategoryAction
	{
	}

	public class ComboAction : BaseComboAction
	{
	}
}
