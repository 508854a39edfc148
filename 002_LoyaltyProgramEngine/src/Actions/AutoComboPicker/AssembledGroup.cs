/*
 * Pairs one combo group with the order unit chosen to fill it; AssembledCombo keys these pairs by
 * group id.
 */
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Actions.OrderUnit;

namespace LoyaltyProgramEngine.Actions.AutoComboPicker
{
	public class AssembledGroup
	{
		public AssembledGroup(IComboGroup group, IOrderUnit unit)
		{
			Group = group;
			Unit = unit;
		}

		public IComboGroup Group { get; }

		public IOrderUnit Unit { get; }
	}
}
