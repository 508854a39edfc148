/*
 * Describes a top-up of one guest's wallet by Sum, with a flag asking for the balance to be zeroed
 * first. The notification settings are passed to BaseOperationWithNotifications, which keeps only
 * the evaluated notification type and the texts.
 */
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.WalletOperations;
using System;

namespace LoyaltyProgramEngine.Operations
{
    public sealed class AddMoneyInWalletOperation : BaseOperationWithNotifications, ICustomSmsOperation
    {
        public AddMoneyInWalletOperation(
            decimal sum,
            Guid guestId,
            Guid actionId,
            bool nullifyBeforeRefill,
            WalletInfo wallet,
			bool sendCustomNotification,
			WalletNotificationType walletNotificationType,
			string walletNotificationText,
			bool sendCustomPush,
            string webHookText,
            Guid? pushEndpointId) : base(actionId, sendCustomNotification, walletNotificationType, walletNotificationText, sendCustomPush, webHookText, pushEndpointId)
        {
            Sum = sum;
            GuestId = guestId;
            Wallet = wallet;
            NullifyBeforeRefill = nullifyBeforeRefill;
        }

        public override string Code => "AddMoneyInWallet";

        public decimal Sum { get; }

        public WalletInfo Wallet { get; }

        public Guid GuestId { get; }

        public bool NullifyBeforeRefill { get; }

        /// <summary>
        /// Wallet must be non-null here, because its program name, id and refill type are read
        /// directly.
        /// </summary>
        public override string ToString() => $"{base.ToString()},{Sum:N},wallet {Wallet.ProgramName}({Wallet.Id}), refillType {Wallet.RefillType}";
    }
}
