/*
 * An operation that grants a welcome bonus sum to a guest on the given wallet.
 */
#region

using System;

using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Helpers;

#endregion

namespace LoyaltyProgramEngine.Operations
{
	public class WelcomeBonusOperation : BaseOperation
	{
		public WelcomeBonusOperation(decimal sum, Guid guestId, Guid actionId, WalletInfo wallet) : base(actionId)
		{
			Sum = sum;
			GuestId = guestId;
			Wallet = wallet;
		}

		public override string Code => "WelcomeBonus";

		public decimal Sum { get; }

		public WalletInfo Wallet { get; }

		public Guid GuestId { get; }

		/// <summary>
		/// Reads Wallet.ProgramName and Wallet.Id, so ToString throws if Wallet is null.
		/// </summary>
		public override string ToString()
			=> $"{base.ToString()},{Sum:N},wallet {Wallet.ProgramName}({Wallet.Id})";
	}
}
