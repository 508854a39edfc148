/*
 * A contract for actions that supply their own push subscription and template text.
 */
using System;
using LoyaltyProgramEngine.Context.Action;

namespace LoyaltyProgramEngine.Actions
{
    public interface ICustomPushAction : IAction
    {
        /// <summary>
        /// This is nullable, so an action may have no subscription.
        /// </summary>
        Guid? PushSubscriptionId { get; }

        string GetPushTemplate();
    }
}
