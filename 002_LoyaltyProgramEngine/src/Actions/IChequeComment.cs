using System.Collections.Generic;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Razor.Models;

namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Интерфейс действий, добавляющих информацию о результатах выполнения ПЛ в комментарий к чеку
    /// </summary>
    internal interface IChequeComment : IAction
    {
        /// <summary>
        /// Для действий, добавляющих комментарий к чеку, дополняет информацию, получаемую из ПЛ.
        /// </summary>
        /// <param name="engineContext">Контекст исполнения ПЛ</param>
        /// <param name="convertContext">Контекст преобразования</param>
        /// <param name="appliedOperations">Список применённых операций</param>        
        /// <returns>Информация, дополняющая строку, получаемую из ПЛ</returns>
        string GetChequeComment(LoyaltyEngineContext engineContext, ConvertContext convertContext, IList<BaseOperation> appliedOperations);
    }
}
