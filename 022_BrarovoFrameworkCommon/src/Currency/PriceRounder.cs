using System;

namespace Brarovo.Framework.Common.Currency
{
    /// <summary>
    /// Rounds a run of sums to the minimum denomination, carrying each rounding difference into the
    /// next sum, so the rounded parts add up to the rounded whole (10 / 3 three times by 0.01 gives
    /// 3.33, 3.34, 3.33).
    /// </summary>
    public class PriceRounder
    {
        private readonly decimal minimumDenomination;

        /// <param name="minimumDenomination">The step to round to; zero or less leaves sums as they are.</param>
        /// <param name="roundedAmount">The carry to start from (<see cref="RoundedAmount"/> of an earlier rounder).</param>
        public PriceRounder(decimal minimumDenomination, decimal roundedAmount)
        {
            this.minimumDenomination = minimumDenomination;
            RoundedAmount = roundedAmount;
        }

        /// <summary>
        /// How much the sums rounded so far exceed the exact ones.
        /// </summary>
        public decimal RoundedAmount { get; private set; }

        public decimal RoundNext(decimal value)
        {
            if (minimumDenomination <= 0)
                return value;
            var rounded = Math.Round((value - RoundedAmount) / minimumDenomination, MidpointRounding.AwayFromZero) * minimumDenomination;
            RoundedAmount += rounded - value;
            return rounded;
        }
    }
}
