using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Actions.BaseCombo;

namespace LoyaltyProgramEngine.Actions
{
	/// <summary>
	/// One group of a combo: the products any one of which fills it.
	/// </summary>
	public sealed class ComboGroup : IComboGroup
	{
		public Guid Id { get; set; }

		public string Name { get; set; }

		public bool IsMainGroup { get; set; }

		/// <summary>
		/// Concrete products, so that the stored JSON reads into them.
		/// </summary>
		public List<ComboProduct> Products { get; set; } = new List<ComboProduct>();

		IEnumerable<IComboProduct> IComboGroup.Products
		{
			get => Products;
			set => Products = value?.Cast<ComboProduct>().ToList();
		}

		public string[] AvailableInSizes { get; set; }

		public override string ToString() => Name;
	}
}
