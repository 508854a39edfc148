using System.Collections.Generic;
using LoyaltyProgramEngine.Context;
using jalneLio.Common;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions.Payment
{
    /// <summary>
    /// Интерфейс для реализации стратегии получения лимита на оплату
    /// </summary>
    internal interface IPaymentLimitStrategy 
    {
        /// <summary>
        /// Необходимо ли проверять баланс при расчёте лимита на оплату
        /// true - необходимо
        /// false - не надо
        /// </summary>
        bool IsNeedCheckBalance { get; }

        /// <summary>
        /// Получить операцию на оплату кошельком
        /// </summary>
        /// <param name="balanceInfo">Кошелёк, по которому рассчитывается лимит</param>
        /// <param name="items">Товары для расчета</param>
        /// <param name="factory">Фабрика операций платежа</param>
        /// <param name="log">Логгер</param>
        /// <param name="isHoldFromPos">Флаг, указывает, что ускорение пришло с POS (при оплате кошельком через основной P2PPayment)</param>
        /// <returns>Операция на оплату кошельком</returns>
        (FailedPaymentReason, CanPayFromBalanceOperation) GetOperation(IPaymentBalanceInfo balanceInfo, ICollection<LoyaltyOrderItem> items, IPaymentOperationFactory factory, ILog log, bool isHoldFromPos = false);
    }
}
