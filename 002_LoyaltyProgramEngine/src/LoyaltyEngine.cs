using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using daldeZa.Common;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Cheque;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Condition;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Placeholders;
using jalneLio.Common;
using jalneLio.Common.Logging;
using Brarovo.Framework.Common;
using LoyaltyProgramEngine.LoyaltyTrace;
using LoyaltyProgramEngine.WalletOperations;

namespace LoyaltyProgramEngine
{
   public static class LoyaltyEngine
   {
      private static readonly TimeSpan LogSlowConditionTimeSpan = TimeSpan.FromMilliseconds(300);

      #region Public methods

      /// <summary>
      /// Вычисляем результат работы программы лояльности на основе заранее подготовленного контекста.
      /// </summary>
      /// <param name="context">Контекст.</param>
      /// <returns>Результат программы.</returns>
      public static LoyaltyResult GetLoyaltyResult(LoyaltyEngineContext context)
      {
         var loyaltyResult = new LoyaltyResult();

         // Проверяем условия для акций и получаем операции
         var checkConditionsAndGetOperationsResult = CheckConditionsAndGetOperations(context);
         // Materialised once, because the log and trace below use this list of the operations
         // before splitting.
         var operations = checkConditionsAndGetOperationsResult.Operations.ToList();

         // Обрабатываем ChequeComment
         ProcessChequeComment(checkConditionsAndGetOperationsResult.ChequeComment, loyaltyResult);

         // Получаем условия для ручного применения
         var manualConditionInfos = GetManualConditions(context);

         // Разбиваем скидки заказа на блюда для SudSpecBonus/SudSpecPost upd. решение на сервере, а не в кассе.
         var unSplittedOperations = SplitOrderDiscountsBetweenItems(operations, context).ToList();

         // Определяем выполненные маркетинговые кампании (UI)
         var discountMarketingCampaigns = GetDiscountMarketingCampaigns(context, unSplittedOperations.OfType<IMarketingCampaignOperation>(), manualConditionInfos);

         // Обрабатываем PayFromWallet
         ProcessPayFromWallet(unSplittedOperations, loyaltyResult, context);

         loyaltyResult.Operations.AddRange(unSplittedOperations);

         loyaltyResult.DiscountMarketingCampaigns.AddRange(discountMarketingCampaigns.Values);

         if (discountMarketingCampaigns.Any())
         {
            context.IfDebug?.DebugFormat(
               "DiscountMarketingCampaigns: {0}",
               String.Join(", ", discountMarketingCampaigns.Values.Select(dmc => dmc.Name))
            );
         }

         context.IfInfo?.Info(GetLoyaltyResultLogMessage(context, operations, manualConditionInfos));

         // This runs after the result is assembled and before the trace, so a failure here returns
         // no result.
         context.CheckComboSources();

         if (context.IsLoyaltyTraceEnabled)
         {
            // Trace problems are logged and swallowed so that they never fail the loyalty result.
            try
            {
               var builder = new LoyaltyTraceBuilder(context, checkConditionsAndGetOperationsResult.CheckBindingsResult, operations);
               loyaltyResult.LoyaltyTrace = builder.Build().LoyaltyTrace;
            }
            catch (Exception e)
            {
               // Исключение неважно, поэтому ловим все
               context.Log.Error("Problem with loyalty trace", e);
               context.LoyaltyTraceLog.Error("Problem with loyalty trace", e);
            }
         }

         return loyaltyResult;
      }

      private static string GetLoyaltyResultLogMessage(
         IOrderActionContext context,
         IList<BaseOperation> operations,
         IList<ManualConditionInfo> manualConditionInfos)
      {
         return string.Format(
            "Loyalty result for XUniqueId: {0} correlationId: {1}, order {2}, guest {3}{4}:\r\n{5}\r\n{6}.",
            ThroughXUniqueId.XUniqueId,
            ThroughCorrelationId.CorrelationId,
            context.Order?.Id,
            context.Guest?.Id,
            context.Certificate == null ? string.Empty : $", certificate {context.Certificate.Id}",
            operations.Count > 0 ? string.Join("\r\n", operations.Select(op => op.ToString())) : "<no operations>",
            manualConditionInfos.Count > 0 ? string.Join("\r\n", manualConditionInfos.Select(mci => mci.Name)) : "<no manual conditions>"
         );
      }

      private static Dictionary<Guid, DiscountMarketingCampaign> GetDiscountMarketingCampaigns(
         LoyaltyEngineContext context,
         IEnumerable<IMarketingCampaignOperation> operations,
         IList<ManualConditionInfo> manualConditionInfos)
      {
         if (operations == null)
         {
            throw new ArgumentNullException(nameof(operations));
         }

         if (manualConditionInfos == null)
         {
            throw new ArgumentNullException(nameof(manualConditionInfos));
         }

         var discountMarketingCampaigns = new Dictionary<Guid, DiscountMarketingCampaign>();

         foreach (var operation in operations)
         {
            // The first operation of a campaign sets its name and bill comment; only discount
            // operations add to TotalDiscount.
            var discountMarketingCampaign = discountMarketingCampaigns.GetOrAdd(
               operation.MarketingCampaignId,
               _ => new DiscountMarketingCampaign(operation.MarketingCampaignId, context.GetMarketingCampaignName(operation.MarketingCampaignId), operation.BillComment));

            var discountOperation = operation as AbstractBaseDiscountOperation;
            if (discountOperation != null)
            {
               discountMarketingCampaign.TotalDiscount += discountOperation.DiscountSum;
            }
            discountMarketingCampaign.Operations.Add(operation);
         }

         foreach (var manualCondition in manualConditionInfos)
         {
            discountMarketingCampaigns.GetOrAdd(
               manualCondition.MarketingCampaignId,
               _ => new DiscountMarketingCampaign(manualCondition.MarketingCampaignId, manualCondition.MarketingCampaignNameShort, null))
               .ManualConditions.Add(manualCondition);
         }

         return discountMarketingCampaigns;
      }

      public static CheckBindingsResult CheckActionsConditionsBindings(
         LoyaltyEngineContext context)
      {
         var result = new CheckBindingsResult();

         var bindingsByMarketingCampaigns = context.Bindings
            .GroupBy(b => b.CampaignInfo)
            .OrderBy(g => g.Max(b => b.MaxConditionsPriority))
            .ThenBy(g => g.Key.Name);

         foreach (var mc in bindingsByMarketingCampaigns)
         {
            var allBindings = GetMarketingCampaignActionConditionBindings(context, mc).ToArray();
            context.IfInfo?.Info(allBindings.AsString());

            // A binding counts as satisfied only when all its conditions are; one with no
            // conditions is satisfied.
            var satisfiedBindings = allBindings.Where(b => b.CheckResults.All(c => c.Value.IsSatisfied)).ToDictionary(b => b.Id, b => b);
            if (satisfiedBindings.Any())
            {
               context.WorkedMarketingCampaigns.Add(mc.Key);
               result.SatisfiedBindings.AddRange(satisfiedBindings);
            }

            // This checks against all satisfied bindings so far, so a binding id already satisfied
            // in an earlier campaign is not also listed as unsatisfied, and duplicate ids would
            // throw in AddRange.
            var notSatisfiedBindings = allBindings.Where(b => !result.SatisfiedBindings.ContainsKey(b.Id)).ToDictionary(b => b.Id, b => b);
            result.NotSatisfiedBindings.AddRange(notSatisfiedBindings);
         }

         // The debug message is written only when payment actions exist but none of them ended up
         // in a satisfied binding.
         if (context.Bindings.Any(bind => bind.Actions.Any(a => a is PaymentAction || a is CertificatePaymentAction)))
         {
            if (!result.SatisfiedBindings.Any(cbind => cbind.Value.Actions.Any(a => a is PaymentAction || a is CertificatePaymentAction)))
            {
               context.IfDebug?.DebugFormat(
                  "All PaymentAction were skipped for campaigns {0}. " +
                  "CampaignsAvailableForPayment {1}.",
                  string.Join(",", 
                  context.Bindings.Select(bind => string.Format("{0} ({1} ({2}))", bind.CampaignInfo.Name, bind.CampaignInfo.Id, bind.CampaignInfo.HoldCampaignId)).Distinct()),
                  context.CampaignsAvailableForPayment?.Any() == true ? string.Join(",", context.CampaignsAvailableForPayment) : "<empty>");
            }
         }

         return result;
      }

      public static IEnumerable<CheckedActionConditionsBinding> GetMarketingCampaignActionConditionBindings(
         ILoyaltyContext context,
         IEnumerable<ActionConditionsBinding> bindings)
      {
         return
            bindings
               .Select(b => new
               {
                  Binding = b,
                  ConditionResults = b.Conditions.Select(c => new
                  {
                     Condition = c,
                     Result = CheckCondition(c, context, b.CampaignInfo)
                  }).ToList()
               })
            .TakeWhileInclusive(
               b => !b.Binding.StopFurtherExecution ||
                    !b.ConditionResults.All(cr => cr.Result.IsSatisfied))
            .Select(b =>
               new CheckedActionConditionsBinding(
                  b.Binding.Id,
                  b.Binding.CampaignInfo,
                  b.Binding.Actions.Where(a =>
                  {
                     var orderContext = context as IOrderActionContext;
                     // Outside an order context every action is kept; otherwise the order context
                     // decides per action.
                     return (orderContext == null) || orderContext.NeedApplyAction(b.Binding.CampaignInfo, a);
                  }).ToList(),
                  GetConditionMultiplier(b.ConditionResults.Select(c => c.Result)),
                  b.ConditionResults.ToDictionary(cr => cr.Condition, cr => cr.Result)))
            .ToList();
      }

      public static decimal? CalculateOverdraftLimit(
         LoyaltyEngineContext context,
         IEnumerable<ActionConditionsBinding> overdraftBindings)
      {
         // Получаем результаты проверки условий
         var overdraftResultBindings = GetMarketingCampaignActionConditionBindings(context, overdraftBindings).ToList();
         context.IfInfo?.Info("OverdraftResultBindings for payment limit: " + overdraftResultBindings.AsString());

         // Создаем менеджер акций
         var actionManager = new ActionManager(overdraftResultBindings.Where(b => b.CheckResults.All(cr => cr.Value.IsSatisfied)));
         // Получаем коллекцию операций
         var enableOverdraftOperations = actionManager.GetOperations(context).OfType<EnableOverdraftOperation>().ToArray();

         // Если список пуст, значит лимит = 0
         if (!enableOverdraftOperations.Any())
         {
            return 0;
         }

         // Если нет операций без указания суммы (равной нулю), то считаем лимит
         var containsEmptySums = enableOverdraftOperations.Any(o => !o.Sum.HasValue);
         if (!containsEmptySums)
         {
            return enableOverdraftOperations.Sum(o => o.Sum);
         }

         // Если список содержит операции без указания суммы (равной нулю), тогда лимит не определен
         return null;
      }

      #endregion

      #region Private methods

      private static IConditionCheckResult CheckCondition(
         ICondition condition,
         ILoyaltyContext context,
         MarketingCampaignInfo campaignInfo)
      {
         // Condition kinds are tried in this order; a condition whose context does not match falls
         // through to the next kind, and one matching none throws.
         var guestCondition = condition as IGuestCondition;
         if (guestCondition != null)
         {
            var guestContext = context as IGuestCounterLoyaltyContext;
            if (guestContext != null)
            {
               return
                  context.Log.LogSlowOperation(
                     () => guestCondition.CheckCondition(guestContext, campaignInfo),
                     ConditionDescriptionFunc(condition),
                     LogSlowConditionTimeSpan);
            }
         }

         var orderCondition = condition as IOrderCondition;
         if (orderCondition != null)
         {
            var orderContext = context as IOrderConditionContext;
            if (orderContext != null)
            {
               return
                  context.Log.LogSlowOperation(
                     () => orderCondition.CheckCondition(orderContext, campaignInfo),
                     ConditionDescriptionFunc(condition),
                     LogSlowConditionTimeSpan);
            }
         }

         var guestCounterCondition = condition as IGuestCounterCondition;
         if (guestCounterCondition != null)
         {
            var guestCounterLoyaltyContext = context as IGuestCounterLoyaltyContext;
            if (guestCounterLoyaltyContext != null)
            {
               return
                  context.Log.LogSlowOperation(
                     () => guestCounterCondition.CheckCondition(guestCounterLoyaltyContext, campaignInfo),
                     ConditionDescriptionFunc(condition),
                     LogSlowConditionTimeSpan);
            }
         }

         var contextlessCondition = condition as IContextlessCondition;
         if (contextlessCondition != null)
         {
            return
               context.Log.LogSlowOperation(
                  contextlessCondition.CheckCondition,
                  ConditionDescriptionFunc(condition),
                  LogSlowConditionTimeSpan);
         }

         var contextCondition = condition as IContextCondition;
         if (contextCondition != null)
         {
            // These conditions need the full engine context, not just one of its interfaces.
            var guestCounterLoyaltyContext = context as LoyaltyEngineContext;
            if (guestCounterLoyaltyContext != null)
            {
               return
                  context.Log.LogSlowOperation(
                     () => contextCondition.CheckCondition(guestCounterLoyaltyContext, campaignInfo),
                     ConditionDescriptionFunc(condition),
                     LogSlowConditionTimeSpan);
            }
         }

         throw new ArgumentException($"Condition {condition.GetType()} must implement one of specific condition interfaces.");
      }

      /// <summary>
      /// The description is built lazily, so the string is only made when a slow condition is
      /// logged.
      /// </summary>
      private static Func<string> ConditionDescriptionFunc(ICondition condition)
      {
         return () => $"Condition: {condition}";
      }

      private static CheckConditionsAndGetOperationsResult CheckConditionsAndGetOperations(LoyaltyEngineContext context)
      {
         var checkBindingsResult = CheckActionsConditionsBindings(context);

         var satisfiedBindings = checkBindingsResult.SatisfiedBindings.Values;

         var actionManager = new ActionManager(satisfiedBindings);

         var operations = actionManager.GetOperations(context).ToList();

         var chequeComment = GetChequeComment(context, satisfiedBindings, operations);

         // Добавляем операции из внешних действий
         operations.AddRange(
            context.Bindings.SelectMany(
               b => b.Conditions.OfType<IOutOfEngineAction>().Select(c => c.GetOperation(context)).Where(o => o != null))
         );

         return new CheckConditionsAndGetOperationsResult(checkBindingsResult, operations, chequeComment);
      }

      private static string GetChequeComment(LoyaltyEngineContext context, ICollection<CheckedActionConditionsBinding> bindings, List<BaseOperation> operations)
      {
         if (context == null)
         {
            throw new ArgumentNullException(nameof(context));
         }

         if (bindings == null)
         {
            throw new ArgumentNullException(nameof(bindings));
         }

         if (operations == null)
         {
            throw new ArgumentNullException(nameof(operations));
         }

         // With cheque generation off, no print service is called at all.
         if (context.ChequeGenerationMode == ChequeGenerationMode.None)
         {
            return null;
         }

         var comments = new StringBuilder();
         // Надо отдавать комментарии к чеку в том порядке, в котором они шли в условиях
         // Если идти по ActionManager.GetOperations, то получим порядок условий, а не операций
         foreach (var action in bindings.SelectMany(b => b.Actions.OfType<IChequeAction>()))
         {
            var actionOperations = operations.Where(op => op.ActionId == action.Id).ToList();
            string comment;
            try
            {
               comment = context.LoyaltyEnginePrintService.GetCheque(action, context, actionOperations);
            }
            catch (PrintServiceNotImplementedException e)
            {
               // Workaround: игнорируем Razor-комментарии в чеке, если сервиса рендеринга не существует.
               context.Log.Error("Failed to get check comment due to unimplemented Razor functionality.", e);
               // A missing rendering service skips only this action's comment; the rest of the
               // cheque is still built.
               continue;
            }
            if (!comment.IsNullOrWhiteSpace())
            {
               comments.AppendLine(comment);
            }
         }

         var completeComment = comments.ToString();

         // An all-whitespace result is returned as null, so ProcessChequeComment writes no XML.
         return completeComment.IsNullOrWhiteSpace() ? null : completeComment;
      }

      private static IList<ManualConditionInfo> GetManualConditions(LoyaltyEngineContext context)
      {
         var manualConditionInfos = new List<ManualConditionInfo>();

         var bindingsByMarketingCampaigns = context.Bindings
            .GroupBy(b => b.CampaignInfo)
            .OrderBy(g => g.Max(b => b.Conditions.Any() ? b.Conditions.Max(c => c.Priority) : 0));

         foreach (var campaign in bindingsByMarketingCampaigns)
         {
            foreach (var item in campaign.Select(binding => binding.Conditions.OfType<ManualCondition>()))
            {
               manualConditionInfos.AddRange(
                  item.Select(mc => new ManualConditionInfo
                  {
                     Id = mc.Id,
                     Name =
                        mc.Settings.CurrentSettings.Caption,
                     IsActivated = context.GetManualConditionActivated(mc.Id),
                     MarketingCampaignId = campaign.Key.Id,
                     MarketingCampaignNameShort = campaign.Key.Name,
                     IsDynamicDiscount =
                        context.Bindings
                        .Where(b => b.Conditions.Select(c => c.Id).Contains(mc.Id))
                        .SelectMany(b => b.Actions.OfType<DynamicDiscountAction>())
                        .Any()
                  })
               );
            }
         }

         return manualConditionInfos;
      }

      private static void ProcessChequeComment(string chequeComment, LoyaltyResult result)
      {
         if (!string.IsNullOrEmpty(chequeComment))
         {
            result.PrintableCommentXml = ChequeHelper.ToXml(chequeComment);
         }
      }

      private static void ProcessPayFromWallet(IList<BaseOperation> operations, LoyaltyResult result, LoyaltyEngineContext context)
      {
         var paymentFromBalanceOperations = operations.OfType<CanPayFromBalanceOperation>().ToList();

         var addMoneyInWalletOperations = operations.OfType<AddMoneyInWalletOperation>().ToList();

         foreach (var paymentOperation in paymentFromBalanceOperations)
         {
            var paymentInfo = new PaymentFromBalanceInfo(
               PaymentBalanceInfoHelper.CreateBalanceInfo(paymentOperation.BalanceSourceId, paymentOperation.Wallet, paymentOperation.PaymentLimit.Sum),
               paymentOperation.AllowMinusBalance,
               paymentOperation.PaymentLimit,
               paymentOperation.MarketingCampaignId,
               paymentOperation.IsOffline,
               paymentOperation.NeedVerifyGuest,
               paymentOperation.WalletNotificationType,
               paymentOperation.ExchangeRate)
            {
               SendCustomPush = paymentOperation.SendCustomPush,
               PushEndpointId = paymentOperation.PushEndpointId
            };

            result.BalanceOperations.Add(paymentInfo);
         }

         foreach (var addOperation in addMoneyInWalletOperations)
         {
            var userWalletInfo = context.GetBalanceInfo(addOperation.GuestId, addOperation.Wallet.Id);
            var addMoneyInWalletInfo = new RefillWalletInfo(addOperation.MarketingCampaignId, userWalletInfo, addOperation.Sum);

            result.BalanceOperations.Add(addMoneyInWalletInfo);
         }
      }


      private static int GetConditionMultiplier(IEnumerable<IConditionCheckResult> conditions)
      {
         // The binding fires as often as its most limiting condition allows; conditions with no
         // count do not limit, and with none at all the multiplier is 1.
         return conditions
            .Where(c => c.ActivationsCount != null)
            .Select(c => c.ActivationsCount.Value)
            .DefaultIfEmpty(1)
            .Min();
      }

      private static IList<BaseOperation> SplitOrderDiscountsBetweenItems(
         IList<BaseOperation> sourceOperations,
         LoyaltyEngineContext context)
      {
         var processedOperations = new List<BaseOperation>();

         // Lines are grouped by SourceItemId, so the amounts and sums of split lines of one dish
         // count as one item.
         var orderItemsSum = context.OrderItems
            .GroupBy(p => p.SourceItemId)
            .ToDictionary(
               g => g.Key,
               g => new { Amount = g.Sum(i => i.Amount), Sum = g.Sum(i => i.SumForDiscounts) }
            );

         foreach (var orderFixedSumChangeOperation in sourceOperations.OfType<OrderFixedSumChangeOperation>())
         {
            // Может быть только если обрабатываем повторные применения скидок с удалением позиций, когда
            // под блюдо может попасть вторая скидка. Тогда 2-я скидка будет некорректной и может быть равна 0.
            if (orderItemsSum.Sum(p => p.Value.Sum) == 0 && orderFixedSumChangeOperation.DiscountSum > 0)
            {
               throw new InvalidOperationException(
                  "Can't split order discount by items. Items discount sum left can't be zero.");
            }

            // Раскладываем сумму скидки/наценки
            var discountByItems = UniformDistributionOfDiscount(
               orderItemsSum.ToDictionary(g => g.Key, g => g.Value.Sum),
               orderFixedSumChangeOperation.DiscountSum,
               context.Organization.MinimumDenomination);
            foreach (var i in discountByItems)
            {
               var op = new FixedSumDiscountOperation(
                  i.Key,
                  i.Value,
                  orderItemsSum[i.Key].Amount,
                  orderFixedSumChangeOperation.Comment,
                  orderFixedSumChangeOperation.MarketingCampaignId,
                  context.Organization,
                  orderFixedSumChangeOperation.GuestId,
                  orderFixedSumChangeOperation.ActionId,
                  orderFixedSumChangeOperation.OrderId)
               {
                  MarketingCampaignId = orderFixedSumChangeOperation.MarketingCampaignId
               };
               processedOperations.Add(op);
            }

            // Удаляем позиции заказа, по которым была сформирована скидка
            orderItemsSum = orderItemsSum
               .ToDictionary(p => p.Key, p => new { Amount = p.Value.Amount, Sum = p.Value.Sum - discountByItems[p.Key] });
         }

         // Order-level operations are replaced by their per-dish lines; every other operation
         // passes through after them.
         processedOperations.AddRange(sourceOperations.Except(sourceOperations.OfType<OrderFixedSumChangeOperation>()));

         return processedOperations;
      }

      /// <summary>
      /// Раскладывает сумму найденной скидки равномерно по блюдам, сумма по которым больше нуля
      /// </summary>
      /// <param name="orderEntriesWithSum">Словарь, ключ: ид блюда, значение: сумма</param>
      /// <param name="totalDiscountSum">Сумма скидки на заказ</param>
      /// <param name="minDenomination">Минимальная денутация валюты организации</param>
      /// <returns>Словарь с ключом - ид блюда, значением - сумма округленной скидки</returns>
      private static Dictionary<Guid, decimal> UniformDistributionOfDiscount(
         Dictionary<Guid, decimal> orderEntriesWithSum,
         decimal totalDiscountSum,
         decimal minDenomination)
      {
         var rounder = new Brarovo.Framework.Common.Currency.PriceRounder(minDenomination, 0);

         var orderSum = orderEntriesWithSum.Sum(i => i.Value);

         // Если все блюда по нулевой сумме, а скидка на заказ не больше 0, то возвращаем словарь с равномерным
         // распределением по суммам блюд
         if (orderSum == 0 && totalDiscountSum <= 0)
         {
            return orderEntriesWithSum.ToDictionary(oi => oi.Key, oi => rounder.RoundNext(totalDiscountSum / orderEntriesWithSum.Count));
         }

         // Доля скидки от суммы заказа
         // totalDiscount could be < 0
         var k = Math.Abs(totalDiscountSum / orderSum);
         var discountLeft = totalDiscountSum;
         var result = new Dictionary<Guid, decimal>();

         var isDiscountingSum = totalDiscountSum > 0;
         foreach (var orderEntry in orderEntriesWithSum)
         {
            // Если распределяем скидку, а блюдо по нулевой сумме, то скидку на блюдо присваиваем 0. В противном случае считаем скидку по блюду
            if (orderEntry.Value == 0 & isDiscountingSum)
            {
               result[orderEntry.Key] = 0;
               continue;
            }

            // Each dish's share is rounded up to the currency step but capped at what is still
            // undistributed, so the parts never exceed the order total. Example: total 10, dish
            // sums 30 and 70, step 1 gives k = 0.1, so shares are 3 then min(7, 7) = 7.
            var discount = Math.Min(rounder.RoundNext(orderEntry.Value*k), Math.Abs(discountLeft));
            if (!isDiscountingSum)
            {
               discount = -discount;
            }
            // A positive share is limited to the dish's own sum, so no dish is discounted below
            // zero.
            if (discount > 0 && discount > orderEntry.Value)
            {
               discount = orderEntry.Value;
            }
            discountLeft -= discount;
            result[orderEntry.Key] = discount;
         }

         return result;
      }

      #endregion
   }
}
