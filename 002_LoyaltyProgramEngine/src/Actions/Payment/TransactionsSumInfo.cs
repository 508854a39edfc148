/*
 * Value pair of a transaction sum and count, compared by value.
 */
namespace LoyaltyProgramEngine.Actions
{
	using System;

	public struct TransactionsSumInfo : IEquatable<TransactionsSumInfo>
	{
		public decimal Sum { get; private set; }
		public int Count { get; private set; }

		public TransactionsSumInfo(decimal sum, int count) : this()
		{
			Sum = sum;
			Count = count;
		}

		public bool Equals(TransactionsSumInfo other)
		{
			return Sum == other.Sum && Count == other.Count;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			return obj is TransactionsSumInfo && Equals((TransactionsSumInfo)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Both hashes are combined with the multiplier 397. The unchecked block lets the
				// product wrap instead of throwing on overflow, and equal values hash alike.
				return (Sum.GetHashCode() * 397) ^ Count.GetHashCode();
			}
		}
	}
}
