namespace LoyaltyProgramEngine.Actions.ExternalCombo
{
	// Minimal declarations of a combo's size scale and size map, named by the combo interfaces.

	public class ComboSizeScale
	{
	}

	public class ComboSizeMapItem
	{
	}
}
