using System.Collections.Generic;
using LoyaltyProgramEngine.Actions.AutoComboPicker;

namespace LoyaltyProgramEngine.Actions.Combo.AutoComboPicker
{
	/// <summary>
	/// Результат подборки комбо
	/// </summary>
	public class CombosPickResult
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="combosPicked">Найденные комбо</param>
		/// <param name="isOptimal">Был ли найден оптимальный набор комбо</param>
		public CombosPickResult(List<AssembledCombo> combosPicked, bool isOptimal)
		{
			// The list is stored as given, not copied.
			CombosPicked = combosPicked;
			IsOptimal = isOptimal;
		}

		/// <summary>
		/// Был ли найден оптимальный набор комбо
		/// </summary>
		public bool IsOptimal { get; }

		/// <summary>
		/// Найденные комбо
		/// </summary>
		public List<AssembledCombo> CombosPicked { get; }
	}
}
