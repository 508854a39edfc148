using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using jalneLio.Common.Enums;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Context;
using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine.Helpers
{
	public static class WildcardHelper
	{
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof (WildcardHelper));
		private static readonly char[] WildChars = {'*', '?'};

		public static bool WildcardsMatch(OrderItem item, string articleMasks, string nameMasks,
			string categoryMasks = null)
		{
			// An item passes if any one of its code, name or category matches its own mask list; a
			// null or empty mask list never matches.
			return WildcardsMatch(item.ProductCode, articleMasks) ||
			       WildcardsMatch(item.ProductName, nameMasks) ||
			       WildcardsMatch(item.ProductCategory, categoryMasks);
		}

		public static bool WildcardsMatch(string stringToSearch, string searchPhrases, bool isCaseSensitive = false)
		{
			if(string.IsNullOrEmpty(searchPhrases))
			{
				return false;
			}

			if(string.IsNullOrEmpty(stringToSearch))
			{
				return false;
			}

			// Masks are split on ';' and ','; e.g. "A*;B?" matches "A1" or "BX". Both sides are
			// trimmed, so " A1 " equals "A1".
			return searchPhrases.Split(';', ',').ToList().Any(searchPhrase => WildcardMatch(stringToSearch.Trim(), searchPhrase.Trim(), isCaseSensitive));
		}

		public static LoyaltyOrderItem[] GetAllowedProducts(WhatToPay productFilter,
			ICollection<WildcardItem> masks,
			ICollection<LoyaltyOrderItem> items,
			string actionDescription = null,
			ProgramType programType = ProgramType.Money)
		{
			LoyaltyOrderItem[] allowedArray;
			switch(productFilter)
			{
				case WhatToPay.All:
					allowedArray = items.ToArray();
					break;
				case WhatToPay.OnlySelected:
					// Combo items are never selected here, even when a mask matches them; certificate
					// programs match by product only.
					allowedArray = programType == ProgramType.Certificate
						? items.Where(item => masks.Any(wi => wi.MatchProductItem(item) && item.ComboInformation == null)).ToArray()
						: items.Where(item => masks.Any(wi => wi.Match(item) && item.ComboInformation == null))
							.ToArray();
					break;
				case WhatToPay.AllExceptSelected:
					// Unlike OnlySelected, combo items are kept here unless a mask matches them.
					allowedArray = items.Where(item => masks.All(wi => !wi.Match(item))).ToArray();
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
			// Logging happens only when something was filtered out, so an unfiltered order adds
			// nothing to the log.
			if(items.Count != allowedArray.Length)
			{
				Log.InfoFormat("{0}: there are products filtered out by mask: were {1}, became {2}.\r\nFiltered out products: {3}.",
					actionDescription,
					items.Count,
					allowedArray.Length,
					items.Except(allowedArray).AsString());
			}
			return allowedArray;
		}

		private static bool WildcardMatch(string stringToSearch, string searchPhrase, bool isCaseSensitive = false)
		{
			// Static regex methods cache parsed patterns, and masks repeat across orders, so the
			// cache is raised to at most 1000 entries.
			if(Regex.CacheSize < 1000)
			{
				Regex.CacheSize = 1000; //don't want to use too much memory
			}
			// Without '*' or '?' the mask is compared as plain text.
			if(searchPhrase.IndexOfAny(WildChars) >= 0)
			{
				var options = RegexOptions.Compiled;
				if(!isCaseSensitive)
				{
					options |= RegexOptions.IgnoreCase;
				}

				//parse
				var sbPattern =
					new StringBuilder("^" + Regex.Escape(searchPhrase).Replace("\\*",
						".*").Replace("\\?", "(.{1,1})") + "$"); //actually, (.{1,1}) here may be replaced by (.) but lets keep identical in regular expressions
				//match
				var match = Regex.IsMatch(stringToSearch, sbPattern.ToString(), options);

				//check if last symbol is "?" - is should fail if it has text repetitions after it.
				//if where are more than one question, wildcards gives (.{n}) where n - number of questions, so start from the end to find first question.
				//([Q] - last symbol question - if there's at least one asterisk after the last question)
				if(searchPhrase.LastIndexOf('?') > searchPhrase.LastIndexOf('*') & match)
				{
					// The pattern is anchored at both ends, so it must match the whole string: "A?"
					// matches "AB" but not "ABC". The character appended here after the end anchor
					// never matches, so this check keeps the match.
					match = !Regex.IsMatch(stringToSearch, sbPattern.Append("(.{1,1})").ToString(), options);
				}
				return match;
			}
			// Plain masks must equal the whole string, with case ignored unless isCaseSensitive is
			// set.
			return string.Compare(stringToSearch, searchPhrase, !isCaseSensitive) == 0;
		}
	}
}
