/*
 * Internal certificate-only counterpart of the balance payment request. It holds one certificate
 * id, its wallet, the real balance, the limit and an offline flag, all fixed at construction. It
 * has no overdraft, guest verification or notification settings.
 */
using System;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Operations
{
    internal sealed class CanPayWithCertificateOperation : BaseOperation
    {
        public CanPayWithCertificateOperation(WalletInfo wallet, Guid certificateId, decimal realBalance, PaymentLimit paymentLimit, bool isOffline, Guid actionId)
            : base(actionId)
        {
            CertificateId = certificateId;
            RealBalance = realBalance;
            PaymentLimit = paymentLimit;
            IsOffline = isOffline;
            Wallet = wallet;
        }

        /// <summary>
        /// This Code is the text BaseOperation.ToString prints, since this class keeps the base
        /// ToString.
        /// </summary>
        public override string Code => "CanPayWithCertificate";

        public Guid CertificateId { get; }

        public WalletInfo Wallet { get; }

        /// <summary>
        /// Баланс гостя (кошелька и сертификата), которые мы получили из views
        /// </summary>
        public decimal RealBalance { get; }

        /// <summary>
        /// Лимит списания с указанного кошелька
        /// </summary>
        public PaymentLimit PaymentLimit { get; }

        public bool IsOffline { get; }
    }
}
