using System;

namespace LoyaltyProgramEngine
{
	/// <summary>
	/// How much may be paid from a balance: a sum, and for integer wallets also a count of whole units.
	/// </summary>
	public sealed class PaymentLimit
	{
		public PaymentLimit(decimal sum)
		{
			Sum = sum;
		}

		public PaymentLimit(int count, decimal sum)
		{
			IsInteger = true;
			this.count = count;
			Sum = sum;
		}

		private readonly int count;

		public decimal Sum { get; }

		public bool IsInteger { get; }

		/// <summary>
		/// Whole units; only an integer limit has them.
		/// </summary>
		public int Count => IsInteger ? count : throw new InvalidOperationException("Payment limit is not integer.");

		public override string ToString() => IsInteger ? $"{Sum:N} ({count} units)" : $"{Sum:N}";
	}
}
