/*
 * Describes a combo to assemble: name, size, external code, kitchen tag, and a price with its
 * modification type. Groups maps each combo group to the chosen item id, which is null when
 * nothing is chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Actions.BaseCombo;

namespace LoyaltyProgramEngine.Operations
{
    public sealed class AssembleComboOperation : BaseActionOperation, IMarketingCampaignOperation
    {
        public override string Code => "AssembleCombo";

        /// <summary>
        /// Only the getter is overridden and it returns BillComment, so setting BillComment is what
        /// changes the comment this operation reports.
        /// </summary>
        public override string Comment
        {
            get { return BillComment; }
        }

		public string KitchenTag { get; }

		public AssembleComboOperation (string name, ComboPriceModificationType priceType, decimal price, Guid actionId, string size, string externalCode, string kitchenTag) : base(actionId)
		{
			Name = name;
			PriceModificationType = priceType;
			Price = price;
			Size = size;
            ExternalCode = externalCode;
            KitchenTag = kitchenTag;
        }

        public string Name { get; private set; }

        public ComboPriceModificationType PriceModificationType { get; private set; }

        public decimal Price { get; private set; }

        public string Size { get; private set; }

        public string ExternalCode { get; private set; }

        public Dictionary<IComboGroup, Guid?> Groups { get; set; } = new Dictionary<IComboGroup, Guid?>();

        /// <summary>
        /// A null group value prints as empty: groups A mapped to g1 and B mapped to null give
        /// "g1(A), (B)".
        /// </summary>
        public override string ToString() => $"Assemble combo '{Name}' for {Price}({PriceModificationType}) with {string.Join(", ", Groups.Select(g => g.Value.ToString() + "(" + g.Key.Name + ")"))}";
    }
}
