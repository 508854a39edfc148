using System.Collections.Generic;
using System.Linq;
using Brarovo.Framework.Common;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Actions.Combo.AutoComboPicker;
using LoyaltyProgramEngine.Actions.OrderUnit;

namespace LoyaltyProgramEngine.Actions.AutoComboPicker
{
	/// <summary>
	/// Assembles a combo from the order's free units: the set of whole combos (each group filled by a
	/// unit of its own, main groups first) with the greatest total discount. The search stops after
	/// <see cref="MaxAssemblies"/> assemblies; the best set found by then is given as not optimal.
	/// </summary>
	public class AutoComboPicker
	{
		private const int MaxAssemblies = 5000;

		private readonly decimal minDenomination;
		private readonly int decimalPartLength;
		private int assemblies;

		public AutoComboPicker(decimal minDenomination, int decimalPartLength)
		{
			this.minDenomination = minDenomination;
			this.decimalPartLength = decimalPartLength;
		}

		public CombosPickResult Pick(IComboAction combo, IEnumerable<IOrderUnit> units)
		{
			assemblies = 0;
			var groups = combo.Settings.Groups.OrderByDescending(g => g.IsMainGroup).ToList();
			var picked = groups.Any() ? PickBest(combo, groups, units.ToList(), out _) : new List<AssembledCombo>();
			return new CombosPickResult(picked, assemblies <= MaxAssemblies);
		}

		private List<AssembledCombo> PickBest(IComboAction combo, IList<IComboGroup> groups, IList<IOrderUnit> free, out decimal discount)
		{
			var best = new List<AssembledCombo>();
			discount = 0;
			foreach (var assembled in Assemble(combo, groups, free, new List<AssembledGroup>()))
			{
				if (++assemblies > MaxAssemblies)
					break;
				if (assembled.Discount <= 0)
					continue;
				var used = assembled.Groups.Values.Select(g => g.Unit).ToList();
				var rest = PickBest(combo, groups, free.Except(used).ToList(), out var restDiscount);
				if (assembled.Discount + restDiscount > discount)
				{
					discount = assembled.Discount + restDiscount;
					best = new[] { assembled }.Concat(rest).ToList();
				}
			}
			return best;
		}

		private IEnumerable<AssembledCombo> Assemble(IComboAction combo, IList<IComboGroup> groups, IList<IOrderUnit> free, List<AssembledGroup> chosen)
		{
			if (chosen.Count == groups.Count)
			{
				var assembled = new AssembledCombo(combo, chosen.ToList(), minDenomination, decimalPartLength);
				if (IsPriced(combo, assembled))
					yield return assembled;
				yield break;
			}
			var group = groups[chosen.Count];
			foreach (var unit in free.Where(u => chosen.All(c => c.Unit != u) && u.IsSatisfies(group)).ToList())
			{
				chosen.Add(new AssembledGroup(group, unit));
				foreach (var assembled in Assemble(combo, groups, free, chosen))
					yield return assembled;
				chosen.RemoveAt(chosen.Count - 1);
			}
		}

		/// <summary>
		/// Whether the calculator accepts the assembly in some size of the combo (or, without sizes, as it is).
		/// </summary>
		private bool IsPriced(IComboAction combo, AssembledCombo assembled)
		{
			var calculator = combo.GetPriceCalculator(minDenomination, decimalPartLength, combo.Settings);
			var groups = assembled.Groups.ToDictionary(g => g.Key, g => g.Value.Unit.GetItemsForCalculator().ToArray());
			var sizes = combo.Settings.SizeScale?.Sizes;
			return (sizes.IsNullOrEmpty() ? new string[] { null } : sizes.ToArray()).Any(size =>
			{
				calculator.CheckAndGetPrices(groups, out var incorrectGroups, true, size);
				return incorrectGroups.Length == 0;
			});
		}
	}
}
