/*
 * Describes a payment balance backed by a certificate: an id, its wallet and a settable balance,
 * and it always reports the Certificate source type. Equality looks only at Id and Wallet, so two
 * instances with different balances compare equal.
 */
using System;
using System.Runtime.Serialization;

namespace LoyaltyProgramEngine.Context
{
	[DataContract]
	public sealed class CertificateInfo : IPaymentBalanceInfo
	{
		public CertificateInfo(Guid id, WalletInfo wallet, decimal balance)
		{
			Id = id;
			Wallet = wallet;
			Balance = balance;
		}

		[DataMember]
		public Guid Id { get; private set; }

		[DataMember]
		public WalletInfo Wallet { get; private set; }

		[DataMember]
		public BalanceSourceType BalanceSourceType => BalanceSourceType.Certificate;

		[DataMember]
		public decimal Balance { get; set; }

		public override bool Equals(object obj)
		{
			return Equals(obj as CertificateInfo);
		}

		public override int GetHashCode()
		{
			// The hash mixes only Id and Wallet, matching Equals, so changing Balance never
			// changes the hash.
			return Id.GetHashCode() * 397 ^ (Wallet != null ? Wallet.GetHashCode() : 0);
		}

		public bool Equals(CertificateInfo other)
		{
			if ((object)other == null)
				return false;

			return other.Id == Id && Wallet == other.Wallet;
		}

		public static bool operator ==(CertificateInfo one, CertificateInfo another)
		{
			// The casts to object keep these null checks from calling this operator again; null
			// equals only null.
			if ((object)one == null)
				return (object)another == null;

			return one.Equals(another);
		}

		public static bool operator !=(CertificateInfo one, CertificateInfo another)
		{
			return !(one == another);
		}
	}
}
