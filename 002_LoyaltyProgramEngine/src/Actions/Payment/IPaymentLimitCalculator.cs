using System.Collections.Generic;
using LoyaltyProgramEngine.Actions.Payment.SimplePaymentLimit;
using LoyaltyProgramEngine.Context;
using jalneLio.Common.Logging;

namespace LoyaltyProgramEngine.Actions.Payment
{
    /// <summary>
    /// Интерфейс для расчета лимита по оплате для действий LP
    /// </summary>
    internal interface IPaymentLimitCalculator
    {
        /// <summary>
        /// Получить лимит по балансу
        /// </summary>
        /// <param name="userWallet">Баланс, по которому рассчитывается лимит</param>
        /// <param name="allowedProducts">Разрешённые к оплате товары</param>
        /// <param name="mcLimit">Лимит на оплату по МК</param>
        /// <param name="exchangeRate">Курс обмена для действия на оплату баллами</param>
        /// <returns>Лимит по балансу</returns>
        PaymentLimit GetBalanceLimit(IPaymentBalanceInfo userWallet, ICollection<LoyaltyOrderItem> allowedProducts, PaymentLimit mcLimit,
            int exchangeRate);

        /// <summary>
        /// Получить простой лимит по временному интервалу 
        /// </summary>
        /// <param name="counterContext">Кэш счётчиков</param>
        /// <param name="settings">Настройки действия</param>
        /// <param name="balanceInfo">Кошелёк клиента</param>
        /// <returns>Простой лимит по временному интервалу</returns>
        ISimplePaymentLimit GetTimeLimit(ICounterContext counterContext,
            IPaymentActionSettings settings, IPaymentBalanceInfo balanceInfo);

        /// <summary>
        /// Получить лимит по сумме чека 
        /// </summary>
        /// <param name="orderItems">Позиции заказа</param>
        /// <param name="allowedProducts">Позиции, которые учитываются в лимите</param>
        /// <returns>Лимит по сумме чека</returns>
        PaymentLimit GetLimitByOrder(ICollection<LoyaltyOrderItem> orderItems,
           LoyaltyOrderItem[] allowedProducts);

        /// <summary>
        /// Установить процент лимита
        /// </summary>
        /// <param name="inputLimit">Существующий лимит</param>
        /// <param name="orderItems">Позиции заказа</param>
        /// <param name="paymentLimitPercent">Процент от суммы заказа, который можно оплатить</param>
        /// <returns>Новый лимит</returns>
        PaymentLimit ApplyPaymentLimitPercent(PaymentLimit inputLimit, ICollection<LoyaltyOrderItem> orderItems, decimal? paymentLimitPercent);

        /// <summary>
        /// Получить лимит по сумме оверфрафта
        /// </summary>
        /// <param name="overdraftAmount">Сумма оверфрафта</param>
        /// <param name="paidOfflineInfo">Информация о сумме операций за период</param>
        /// <param name="log">Логгер</param>
        /// <returns>Лимит по сумме оверфрафта</returns>
        ISimplePaymentLimit GetOverdraftLimit(decimal overdraftAmount, TransactionsSumInfo paidOfflineInfo, ILog log);
    }
}
