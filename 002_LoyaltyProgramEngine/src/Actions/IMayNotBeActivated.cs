/*
 * An action that reports, from the applied operations, whether it was activated.
 */
using System.Collections.Generic;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions
{
    public interface IMayNotBeActivated : Context.Action.IAction
    {
        bool WasActivated(ICollection<BaseOperation> appliedOperations);
    }
}
