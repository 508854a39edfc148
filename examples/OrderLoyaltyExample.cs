using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using evreRia.LoyaltyProgramEngine.Orders;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.EngineBase.Binding;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Placeholders;
using Newtonsoft.Json.Linq;

namespace Examples
{
    /// <summary>
    /// loyalty-order &lt;input.json&gt;: plays the loyalty server's part for the order engine (004) on an
    /// order event. It reads the order, the guest with wallets (as the loyalty command does) and the
    /// campaigns of order-triggered actions, runs the order engine with the in-memory operators and
    /// prints the operations.
    /// </summary>
    public static class OrderLoyaltyExample
    {
        public static int Run(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Examples.exe loyalty-order <input.json>");
                return 2;
            }
            var json = File.ReadAllText(args[1]);
            var result = new OrderRelatedLoyaltyEngine().CheckConditionsAndGetOperations(LoadContext(json), LoadBindings(json));

            Console.WriteLine("Operations:");
            foreach (var operation in result.Operations)
            {
                var nullify = operation is AddMoneyInWalletOperation add && add.NullifyBeforeRefill ? ", balance nullified first" : "";
                Console.WriteLine("  " + operation + nullify);
            }
            Console.WriteLine("Campaigns not satisfied: " + result.CheckBindingsResult.NotSatisfiedBindings.Count);
            return 0;
        }

        /// <summary>
        /// The order event's context over the example's order, guest and wallets.
        /// </summary>
        public static OrderRelatedLoyaltyEngineContext LoadContext(string json, Action<LoyaltyEngineContextArguments> adjust = null)
        {
            LoyaltyEngineContextArguments a = null;
            LoyaltyExample.LoadContext(json, arguments => { adjust?.Invoke(arguments); a = arguments; });
            return new OrderRelatedLoyaltyEngineContext(new InMemoryMagnetCardOperator(), a.Wallets, a.Transactions, a.GuestCounters,
                a.GuestLoyaltyCounters, a.UserWalletCounters, a.Organization, a.Order, a.Guest,
                DaldeZaLogManager.GetLogger(typeof(OrderRelatedLoyaltyEngine)), new EmptyLoyaltyEnginePrintService());
        }

        /// <summary>
        /// The campaigns of order-triggered actions (actions by type name without the "Action" suffix).
        /// </summary>
        public static List<ActionConditionBinding<IOrderRelatedAction, ICondition>> LoadBindings(string json)
        {
            return JObject.Parse(json)["orderCampaigns"].Select((c, index) =>
            {
                var walletId = (Guid?)c["walletId"];
                var campaign = new MarketingCampaignInfo((Guid)c["id"], (string)c["name"], null, walletId);
                var actions = c["actions"].Select(a => CreateAction((string)a["type"], a["settings"].ToString())).ToList();
                return new ActionConditionBinding<IOrderRelatedAction, ICondition>(Guid.NewGuid(), actions, new List<ICondition>(),
                    (bool?)c["stopFurtherExecution"] ?? false, campaign, index);
            }).ToList();
        }

        public static IOrderRelatedAction CreateAction(string type, string settingsJson)
        {
            var actionType = typeof(IOrderRelatedAction).Assembly.GetType(typeof(IOrderRelatedAction).Namespace + "." + type + "Action", true);
            var action = (IOrderRelatedAction)Activator.CreateInstance(actionType);
            action.Id = Guid.NewGuid();
            action.Settings.FromString(settingsJson);
            return action;
        }
    }
}
