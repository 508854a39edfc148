/*
 * An operation that offers free products under a name. It keeps the product list and a code array
 * taken from it at construction.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;

using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Helpers;

using Brarovo.Framework.Common;

#endregion

namespace LoyaltyProgramEngine.Operations
{
	public sealed class OfferFreeProductOperation : BaseActionOperation, IMarketingCampaignOperation
	{
		public OfferFreeProductOperation(string name, List<PresentItem> freeProducts, Guid actionId) : base(actionId)
		{
			Name = name;
			// The codes are copied once. The list itself is shared with the caller, so later edits
			// to it show in FreeProducts but not in FreeProductCodes.
			FreeProductCodes = freeProducts.Select(i=>i.Code).ToArray();
			FreeProducts = freeProducts;
		}

		public string Name { get; private set; }

		public override string Code => "OfferFreeProduct";

		public override string Comment => BillComment;

		[Obsolete]
		public string[] FreeProductCodes { get; private set; }
		public List<PresentItem> FreeProducts { get; private set; }

		public override string ToString() => $"{base.ToString()}, offer {FreeProducts.AsString()}";
	}
}
