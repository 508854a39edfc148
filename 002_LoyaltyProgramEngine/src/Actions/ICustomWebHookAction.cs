/*
 * An action supplying a push template and an optional push subscription Guid.
 */
using System;

namespace LoyaltyProgramEngine.Actions
{
    public interface ICustomWebHookAction : Context.Action.IAction
    {
        Guid? PushSubscriptionId { get; }

        string GetPushTemplate();
    }
}
