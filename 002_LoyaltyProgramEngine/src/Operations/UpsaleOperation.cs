#region

using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using LoyaltyProgramEngine.Helpers;

using Brarovo.Framework.Common;

#endregion

namespace LoyaltyProgramEngine.Operations
{
	/// <summary>
	/// An operation that suggests extra products to buy, with a suggestion text and product codes.
	/// </summary>
	public sealed class UpsaleOperation : BaseActionOperation, IMarketingCampaignOperation
	{
		public override string Code => "Upsale";

		public override string Comment => BillComment;

		public string SuggestionText { get; }

		public string[] ProductCodes { get; }

		public UpsaleOperation(string suggestionText, IEnumerable<string> productCodes, Guid actionId)
			: base(actionId)
		{
			SuggestionText = suggestionText;
			// The codes are copied into an array here, so later changes to the source sequence do
			// not affect the operation.
			ProductCodes = productCodes.ToArray();
		}

		public override string ToString()
		{
			// Only the platform's Environment.NewLine sequence is removed from the text. For
			// example, text "Try" newline "cake" with codes A and B gives "Offer 'Trycake': A, B",
			// and with no codes gives "Offer 'Trycake'".
			var productsString = !ProductCodes.Any() ? String.Empty : ": " + String.Join(", ", ProductCodes);
			return "Offer '" + SuggestionText.Replace(Environment.NewLine, String.Empty) + "'" + productsString;
		}
	}
}
