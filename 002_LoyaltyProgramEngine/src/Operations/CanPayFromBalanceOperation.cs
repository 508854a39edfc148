/*
 * Describes a request to pay from a guest balance, which is either a wallet or a certificate
 * depending on Wallet.ProgramType. It carries the real balance and payment limit, whether going
 * below zero is allowed, whether the request is offline, the paid sum per item, guest verification
 * and notification settings. A single BalanceSourceId serves both kinds, and UserWalletId and
 * CertificateId split it by program type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Operations
{
    public sealed class CanPayFromBalanceOperation : BaseOperation
    {
        /// <summary>
        /// exchangeRate defaults to 1 when omitted. Every other argument is stored as given, except
        /// the notification type.
        /// </summary>
        public CanPayFromBalanceOperation(
            WalletInfo wallet,
            Guid balanceSourceId,
            decimal realBalance,
            PaymentLimit paymentLimit,
            bool allowMinusBalance,
            bool isOffline,
            Dictionary<Guid, decimal> paidItems,
            Guid actionId,
            bool needVerifyGuest,
            bool sendCustomNotification,
            WalletNotificationType walletNotificationType,
            string smsTemplate,
            bool sendCustomPush,
            Guid? pushEndpointId,
            string pushTemplate,
            int exchangeRate = 1) : base(actionId)
        {
            Wallet = wallet;
            BalanceSourceId = balanceSourceId;
            RealBalance = realBalance;
            PaymentLimit = paymentLimit;
            AllowMinusBalance = allowMinusBalance;
            IsOffline = isOffline;
            PaidItems = paidItems;
            NeedVerifyGuest = needVerifyGuest;
            SendCustomNotification = sendCustomNotification;
            // SendCustomNotification keeps the raw flag, but this property stores the EvalWithFlag
            // result of the type combined with that flag.
            WalletNotificationType = walletNotificationType.EvalWithFlag(sendCustomNotification);
            PushEndpointId = pushEndpointId;
            SmsTemplate = smsTemplate;
            SendCustomPush = sendCustomPush;
            PushTemplate = pushTemplate;
            ExchangeRate = exchangeRate;
        }

        public bool NeedVerifyGuest { get; }

        public override string Code => "CanPayFromWallet";

        public WalletInfo Wallet { get; }

        public Guid BalanceSourceId { get; }

        /// <summary>
        /// Exactly one of UserWalletId and CertificateId is non-null. For a certificate program
        /// type, CertificateId returns BalanceSourceId and UserWalletId is null; any other program
        /// type gives the reverse.
        /// </summary>
        public Guid? UserWalletId => Wallet.ProgramType != ProgramType.Certificate ? (Guid?)BalanceSourceId : null;

        public Guid? CertificateId => Wallet.ProgramType == ProgramType.Certificate ? (Guid?)BalanceSourceId : null;

        public bool AllowMinusBalance { get; }

        /// <summary>
        /// Баланс гостя (кошелька и сертификата), которые мы получили из views
        /// </summary>
        public decimal RealBalance { get; }

        /// <summary>
        /// Лимит списания с указанного кошелька
        /// </summary>
        public PaymentLimit PaymentLimit { get; }

        public bool IsOffline { get; }

        public bool SendCustomNotification { get; }

        public WalletNotificationType WalletNotificationType { get; }

        public Guid? PushEndpointId { get; }

        public string SmsTemplate { get; }

        public bool SendCustomPush { get; }

        public string PushTemplate { get; }

        public Dictionary<Guid, decimal> PaidItems { get; }

        public int ExchangeRate { get; }

        public override string ToString()
        {
            // When IsOffline is false, null is interpolated as empty, so the text ends with a bare
            // semicolon. Wallet must be non-null here.
            return $"{base.ToString()},limit {PaymentLimit} from {(Wallet.ProgramType == ProgramType.Certificate ? "certificate" : "wallet")} {BalanceSourceId},allow minus {AllowMinusBalance},real {RealBalance:N};{(IsOffline ? "OFFLINE" : null)}";
        }
    }
}
