using System.Collections.Generic;

namespace LoyaltyProgramEngine.Actions.ExternalCombo
{
	/// <summary>
	/// The sizes a combo is sold in (for example S, M, L), in the order they are tried.
	/// </summary>
	public class ComboSizeScale
	{
		public List<string> Sizes { get; set; } = new List<string>();
	}
}
