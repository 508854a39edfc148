using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Context
{
	/// <summary>
	/// A program's wallet: what its balance counts and how it is topped up.
	/// </summary>
	[DataContract]
	public sealed class WalletInfo
	{
		public WalletInfo(Guid id, string programName, ProgramType programType, bool isActive)
		{
			Id = id;
			ProgramName = programName;
			ProgramType = programType;
			IsActive = isActive;
		}

		[DataMember]
		public Guid Id { get; private set; }

		[DataMember]
		public string ProgramName { get; private set; }

		[DataMember]
		public ProgramType ProgramType { get; private set; }

		[DataMember]
		public bool IsActive { get; private set; }

		/// <summary>
		/// Баланс в целых единицах (баллы, продукты), оплата только целыми.
		/// </summary>
		[DataMember]
		public bool IsInteger { get; set; }

		[DataMember]
		public RefillType RefillType { get; set; }

		public override string ToString() => $"{ProgramName} [{Id}]";
	}

	/// <summary>
	/// A guest's balance in a program's wallet.
	/// </summary>
	[DataContract]
	public sealed class UserWalletInfo : IPaymentBalanceInfo
	{
		public UserWalletInfo(Guid id, WalletInfo wallet, decimal balance)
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
		public BalanceSourceType BalanceSourceType => BalanceSourceType.UserWallet;

		[DataMember]
		public decimal Balance { get; set; }

		public override string ToString() => $"{Wallet?.ProgramName} {Id}: {Balance:N}";
	}
}
