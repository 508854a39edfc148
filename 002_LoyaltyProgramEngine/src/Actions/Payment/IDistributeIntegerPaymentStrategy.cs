using System.Collections.Generic;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Payment
{
    /// <summary>
    /// Интерфейс к реализации алгоритма распределения целых баллов по позициям заказа
    /// </summary>
    public interface IDistributeIntegerPaymentStrategy
    {
        /// <summary>
        /// Распределить целые баллы по позициям заказа и просчитать лимит
        /// </summary>
        PaymentLimit GetLimit(int totalAmount, ICollection<LoyaltyOrderItem> items);

        /// <summary>
        /// Получить кол-во уже задействованных баллов при заданной сумме оплаты 
        /// </summary>
        int GetAmountByPaySum(IEnumerable<LoyaltyOrderItem> items, decimal paySum);
    }
}
