/*
 * Creates a pay-from-balance operation from a balance, a computed limit and notification options.
 * Like IPaymentLimitStrategy.GetOperation, it returns a tuple pairing a FailedPaymentReason with
 * the operation.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine
{
    internal interface IPaymentOperationFactory : IOperationFactory
    {
        (FailedPaymentReason, CanPayFromBalanceOperation) CreatePayFromBalanceOperation(IPaymentBalanceInfo balanceInfo,
            PaymentLimit limit, bool ignoreBalance, bool needVerifyGuest, bool sendCustomNotification,
            WalletNotificationType walletNotificationType, int exchangeRate, string smsTemplate, bool sendCustomPush,
            Guid? pushEndpointId, string pushTemplate);
    }
}
