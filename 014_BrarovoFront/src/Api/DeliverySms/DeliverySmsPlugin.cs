/*
 * Sends customer SMS notifications when delivery orders change, and remembers for each delivery
 * which status event and which sums were last notified, so a status already covered is not texted
 * again. The constructor opens the state storage first and then builds an Rx pipeline. That
 * pipeline caches the host delivery settings in hostDeliverySettings. While any SMS notification
 * is enabled, it forwards order-change events to DeliveryChangedHandler on one event-loop thread,
 * so handling never runs concurrently. For each event the handler either sends one status SMS,
 * chosen from the events that passed since the last saved one, or a sum-change SMS, and then saves
 * the new state.
 */
namespace Brarovo.Front.Api.DeliverySms
{
    #region Usings

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;

using Brarovo.Front.Api.Extensions;

using Extensions;

using Data.Common;
using Data.Organization;
using Data.Orders;
using Data.Brd;

using Exceptions;

using Resources;

using TemplateModel;

    #endregion

    /// <summary>
    /// SMS-плагин на доставку
    /// </summary>
    public sealed class DeliverySmsPlugin : IFrontPlugin, IDisposable
    {        
        /// <summary>
        /// Owns the state storage, the order-change subscription and the event-loop scheduler;
        /// Dispose releases all of them together.
        /// </summary>
        private readonly CompositeDisposable resourcesHolder = new CompositeDisposable();
        private readonly IOperationServiceInternal operationServiceInternal;
        /// <summary>
        /// Delay applied at the start of every handled order event; because handling is serialised
        /// on one thread, a burst of N events takes at least N times this long to process.
        /// </summary>
        private static readonly TimeSpan WaitSyncDeliveryData = TimeSpan.FromSeconds(3);
        /// <summary>
        /// Window after ActualDeliverTime within which ReadyForServe and OrderFinished SMS are
        /// still sent; see IsSmsActualByTime.
        /// </summary>
        private static readonly TimeSpan SmsActualTimeout = TimeSpan.FromMinutes(30);
        private StateStorage storage;
        /// <summary>
        /// Last settings that passed through the settings stream, written on the notification side
        /// and read by the handler on the event-loop thread. It is set before order handling can
        /// start, because the enabled flag is computed after the assignment.
        /// </summary>
        private IDeliverySettings hostDeliverySettings;

        public DeliverySmsPlugin()
        {
            operationServiceInternal = PluginContext.Services.GetService<IOperationServiceInternal>();

            // Fires for unhandled exceptions from the whole application domain, not only from this
            // plugin.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            // Storage must exist before subscribing, since the initial settings push in
            // InitSubscribers can enable order handling, which reads and writes storage.
            InitStorage();
            InitSubscribers();
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs eargs)
        {
            // Only shows an error message to the front user; the exception itself is not logged
            // here.
            PluginContext.Operations.AddErrorMessage(DeliverySmsLocalResources.DeliverySmsPluginCrashedFrontErrorMessage, DeliverySmsLocalResources.DeliverySms);
        }

        private void DeliveryChangedHandler(EntityChangedEventArgs<IDeliveryOrder> args)
        {
            // Blocks the single event-loop thread before the order is read, so every queued event
            // waits behind this pause.
            Thread.Sleep(WaitSyncDeliveryData);
            var delivery = args.Entity;

            PluginContext.Log.InfoFormat(
                "Delivery order {0} ({1}): {2}.",
                delivery.Number,
                delivery.Id,
                args.EventType);

            // For a split order only the main part, whose SourceId equals its DeliveryId, is
            // handled; an unsplit order has a null SourceId and passes.
            if (delivery.SourceId != null && delivery.SourceId != delivery.DeliveryId)
            {
                PluginContext.Log.InfoFormat(
                    "No sms for delivery order {0} ({1}): order is split and current part is not main.",
                    delivery.Number,
                    delivery.Id);
                return;
            }

            if (args.EventType == EntityEventType.Removed)
            {
                PluginContext.Log.InfoFormat(
                    "No sms for delivery order {0} ({1}): order is removed.",
                    delivery.Number,
                    delivery.Id);
                // Forgetting the saved state means an order that reappears with the same
                // DeliveryId is treated as never notified.
                storage.Delete(delivery.DeliveryId);
                return;
            }

            IReadOnlyList<IDeliveryOrder> allShownDeliveryParts;
            try
            {
                // Sums and the SMS model cover all shown parts of the order, not just the part
                // that changed.
                allShownDeliveryParts = PluginContext.Operations.GetRelatedDeliveryOrders(delivery);
            }
            catch (EntityNotFoundException)
            {
                PluginContext.Log.InfoFormat(
                    "No sms for delivery order {0} ({1}): could not get related delivery orders.",
                    delivery.Number,
                    delivery.Id);
                return;
            }

            // orderTotalSum sums ResultSum and orderResultSum sums FullSum over all parts; both
            // are stored and later compared to detect a sum change.
            var orderTotalSum = allShownDeliveryParts.Sum(d => d.ResultSum);
            var orderResultSum = allShownDeliveryParts.Sum(d => d.FullSum);
            // Null when nothing was saved for this delivery, which makes every event up to the
            // current one a candidate.
            var lastSavedStatus = storage.TryGetByDeliveryId(delivery.DeliveryId);
            var lastSavedSmsSendingEvent = lastSavedStatus?.DeliverySmsSendingEvent;
            var currentSmsSendingEvent = delivery.GetDeliverySmsSendingEventType();
            var modelDelivery = SmsModelConverter.ConvertDelivery(delivery, allShownDeliveryParts);

            // Candidates come newest first. The loop sends for the first candidate that passes the
            // checks, has a template and yields text, so one change produces at most one status
            // SMS.
            var missedDeliverySmsSendingEventTypes = GetMissedDeliverySmsSendingEventTypes(currentSmsSendingEvent, lastSavedSmsSendingEvent);

            foreach (var deliverySmsSendingEventType in missedDeliverySmsSendingEventTypes)
            {
                // Checks run per candidate, so a rejected newer event, such as an outdated
                // ReadyForServe, lets the next older one be tried.
                if (!ShouldNotifyOnStatusChanged(delivery, lastSavedSmsSendingEvent, deliverySmsSendingEventType))
                {
                    continue;
                }
                var templateToUse = hostDeliverySettings.SmsNotificationTemplates.GetTemplate(deliverySmsSendingEventType);
                if (string.IsNullOrEmpty(templateToUse))
                {
                    // Only the current event is logged; missing templates for skipped-over events
                    // stay silent.
                    if (deliverySmsSendingEventType == currentSmsSendingEvent)
                    {
                        PluginContext.Log.InfoFormat(
                            "No sms for delivery order {0} ({1}): status template {2} is unchecked.",
                            delivery.Number,
                            delivery.Id,
                            deliverySmsSendingEventType);
                    }
                    
                    if (deliverySmsSendingEventType == DeliverySmsSendingEventType.DeliveryOrderRemoved)
                    {
                        // stop processing order, so we will not be sending sms notifications for other statuses.
                        // For instance, when order is closed, we will not send an sms "Delivered".
                        return;
                    }

                    continue;
                }
                var smsToSend = SmsTemplatesRunner.GenerateSmsMessageSafe(modelDelivery, templateToUse);
                // A null message falls through to the next older candidate.
                if (smsToSend == null)
                {
                    PluginContext.Log.InfoFormat(
                        "No sms for delivery order {0} ({1}): sms is empty.",
                        delivery.Number,
                        delivery.Id);
                    continue;
                }

                SendSms(delivery, smsToSend);
                // Saves the current event even when an older candidate was the one sent, so the
                // events in between are not sent later. The return also skips the sum-change
                // check. State is saved regardless of the send outcome, since SendSms reports no
                // result.
                storage.SaveOrUpdate(delivery.DeliveryId, currentSmsSendingEvent, orderResultSum, orderTotalSum);
                return;
            }

            // Reached only when no status SMS was sent in this call. A sum-change SMS needs a
            // saved earlier state, changed sums, a SumChange template, and an order that is not
            // deleted, closed or cancelled.
            if (delivery.Status != OrderStatus.Deleted
                && ShouldNotifyOnSumChanged(hostDeliverySettings, lastSavedStatus, orderResultSum, orderTotalSum, delivery)
	            && delivery.DeliveryStatus.NotIn(DeliveryStatus.Closed, DeliveryStatus.Cancelled))
            {
                var templateToUse = hostDeliverySettings.SmsNotificationTemplates.SumChange;
                if (string.IsNullOrEmpty(templateToUse))
                {
                    PluginContext.Log.InfoFormat(
                        "No sum changed sms for delivery order {0} ({1}): template is unchecked.",
                        delivery.Number,
                        delivery.Id);
                    return;
                }
                var smsToSend = SmsTemplatesRunner.GenerateSmsMessageSafe(modelDelivery, templateToUse);
                if (smsToSend == null)
                {
                    PluginContext.Log.InfoFormat(
                        "No sum changed sms for delivery order {0} ({1}): sms is empty.",
                        delivery.Number,
                        delivery.Id);
                    return;
                }

                SendSms(delivery, smsToSend);
                // Keeps the previously saved event so a sum SMS does not advance status tracking;
                // only the stored sums are refreshed.
                storage.SaveOrUpdate(delivery.DeliveryId, lastSavedStatus?.DeliverySmsSendingEvent ?? currentSmsSendingEvent, orderResultSum, orderTotalSum);
            }
        }

        /// <summary>
        /// Walks every value of the enum, so the numeric order of enum values defines status
        /// progress. Example: with saved event A, current event D, and B and C between them, the
        /// result is D, C, B. A is excluded as already covered, and AddedNewOrderToGroup is never
        /// included. With no saved event, every value up to the current one qualifies.
        /// </summary>
        private static List<DeliverySmsSendingEventType> GetMissedDeliverySmsSendingEventTypes(DeliverySmsSendingEventType currentSmsSendingEvent, DeliverySmsSendingEventType? lastSavedSmsSendingEvent)
        {
            // should send only missed statuses
            var possibleSmsTypes = new List<DeliverySmsSendingEventType>();

            var supportedSendingEventTypes = Enum.GetValues(typeof(DeliverySmsSendingEventType));
            foreach (DeliverySmsSendingEventType eventType in supportedSendingEventTypes)
            {
                if (lastSavedSmsSendingEvent != null && eventType <= lastSavedSmsSendingEvent)
                {
                    continue;
                }
                if (eventType > currentSmsSendingEvent)
                {
                    continue;
                }
                if (eventType == DeliverySmsSendingEventType.AddedNewOrderToGroup)
                {
                    continue;
                }
                possibleSmsTypes.Add(eventType);
            }

            var missedSmsSendingEventTypes = possibleSmsTypes
                .OrderByDescending(smsEvent => smsEvent) // descending because we want to send the most early true status
                .ToList();

            return missedSmsSendingEventTypes;
        }

        /// <summary>
        /// Every exception is caught and logged, so a failed send never reaches
        /// DeliveryChangedHandler and the caller cannot tell success from failure.
        /// </summary>
        private void SendSms(IDeliveryOrder delivery, string message)
        {
            try
            {
                var sendingResult = operationServiceInternal.SendDeliverySms(delivery.Phone, message, delivery.Number, delivery);

                PluginContext.Log.InfoFormat(
                    "Send sms for delivery order {0} ({1}): message \"{2}\".",
                    delivery.Number,
                    delivery.Id,
                    message);

                if (sendingResult.IsError)
                {
                    PluginContext.Log.ErrorFormat(
                        "Error on sms sending: text \"{0}\", phone {1}, delivery #{2}: {3}", 
                        message, delivery.Phone, delivery.Number, sendingResult.ErrorText);
                }
                else
                {
                    PluginContext.Log.InfoFormat(
                        "Sms was successfully sent: text \"{0}\", phone {1}, delivery #{2}", 
                        message, delivery.Phone, delivery.Number);
                }
            }
            catch (ServerConnectionException)
            {
                PluginContext.Log.ErrorFormat("Error on sms sending. Connection is not available.");
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error("Error on sms sending.", ex);
            }
        }

        /// <summary>
        /// Returns true only when a state was saved before, at least one of the two stored sums
        /// differs from the values passed in, and a SumChange template is set. Example: stored sums
        /// 100 and 90 against new sums 100 and 80 give true; 100 and 90 against 100 and 90 give
        /// false.
        /// </summary>
        private static bool ShouldNotifyOnSumChanged(IDeliverySettings deliverySettings, NotificationStatus notificationStatus, decimal orderTotalSum, decimal orderResultSum, IDeliveryOrder delivery)
        {
            if (notificationStatus == null)
            {
                PluginContext.Log.InfoFormat(
                    "No sum changed sms for delivery order {0} ({1}): there was no previous sms.",
                    delivery.Number,
                    delivery.Id);
                return false;
            }

            if (notificationStatus.OrderTotalSum == orderTotalSum && notificationStatus.OrderResultSum == orderResultSum)
            {
                PluginContext.Log.InfoFormat(
                    "No sum shanged sms for delivery order {0} ({1}): sum wasn't changed.",
                    delivery.Number,
                    delivery.Id);
                return false;
            }

            if (string.IsNullOrEmpty(deliverySettings.SmsNotificationTemplates.SumChange))
            {
                PluginContext.Log.InfoFormat(
                    "No sum changed sms for delivery order {0} ({1}): template is unchecked.",
                    delivery.Number,
                    delivery.Id);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Filters one candidate event for one order; checks run in sequence, and the first that
        /// fails logs its reason and returns false.
        /// </summary>
        private static bool ShouldNotifyOnStatusChanged(
            IDeliveryOrder delivery,
            DeliverySmsSendingEventType? lastSavedSmsSendingEvent,
            DeliverySmsSendingEventType currentSmsSendingEvent)
        {
            if (delivery == null)
            {
                throw new ArgumentNullException("delivery");
            }
            // Rejects events already covered by an earlier SMS, regardless of how the candidate
            // list was built.
            if (lastSavedSmsSendingEvent != null && currentSmsSendingEvent <= lastSavedSmsSendingEvent)
            {
                PluginContext.Log.InfoFormat(
                    "No sms for delivery order {0} ({1}): sms for current or following status was already sent. "
                    + "Current status: {2}, Last saved status: {3} ",
                    delivery.Number,
                    delivery.Id,
                    currentSmsSendingEvent,
                    lastSavedSmsSendingEvent);
                return false;
            }
            // Self-service orders get no SMS for Accepted or CookingStarted.
            if (delivery.OrderType.OrderServiceType == OrderServiceTypes.SelfService
                && currentSmsSendingEvent.In(DeliverySmsSendingEventType.Accepted, DeliverySmsSendingEventType.CookingStarted))
            {
                PluginContext.Log.InfoFormat(
                    "No sms for delivery order {0} ({1}): order is self service, there is no sms for status {2}.",
                    delivery.Number,
                    delivery.Id,
                    currentSmsSendingEvent);
                return false;
            }
            // An order without a client is still notified; only a client who does not receive
            // notifications blocks it.
            if (delivery.Client != null && !delivery.Client.ReceivesOrderStatusNotifications)
            {
                PluginContext.Log.InfoFormat(
                    "No sms for delivery order {0} ({1}): client doesn't receive notifications.",
                    delivery.Number,
                    delivery.Id);
                return false;
            }
            if (currentSmsSendingEvent == DeliverySmsSendingEventType.OrderFinished)
            {
                // A finished order gets no SMS of its own once ReadyForServe or a later event was
                // saved, or when its delivery time is missing or older than SmsActualTimeout.
                if (lastSavedSmsSendingEvent != null && lastSavedSmsSendingEvent >= DeliverySmsSendingEventType.ReadyForServe)
                {
                    PluginContext.Log.InfoFormat(
                        "No sms for delivery order {0} ({1}): order is closed and sms for status 'Delivered' was already sent.",
                        delivery.Number,
                        delivery.Id);
                    return false;
                }

                if (!IsSmsActualByTime(delivery.ActualDeliverTime))
                {
                    PluginContext.Log.InfoFormat(
                    "No sms for delivery order {0} ({1}): sms is outdated.",
                    delivery.Number,
                    delivery.Id);
                    return false;
                }
            }
            if (currentSmsSendingEvent == DeliverySmsSendingEventType.ReadyForServe)
            {
                if (!IsSmsActualByTime(delivery.ActualDeliverTime))
                {
                    PluginContext.Log.InfoFormat(
                        "No sms for delivery order {0} ({1}): order is set delivered when it's outdated.",
                        delivery.Number,
                        delivery.Id);
                    return false;
                }
            }
            return true;
        }

        private static bool IsSmsActualByTime(DateTime? timeToCheck)
        {
            // False when the time is missing; otherwise the time is compared directly with local
            // DateTime.Now. Example: ActualDeliverTime 12:00 checked at 12:29 gives true, and at
            // 12:30 gives false because the bound is strict. A future time gives a negative
            // difference and true.
            return timeToCheck != null && DateTime.Now - timeToCheck.Value < SmsActualTimeout;
        }

        /// <summary>
        /// Unhooks the domain exception handler and disposes the subscription, event loop and
        /// storage held in resourcesHolder.
        /// </summary>
        public void Dispose()
        {
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
            if (resourcesHolder != null)
            {
                resourcesHolder.Dispose();
            }
        }

        private void InitSubscribers()
        {
            /* convert to the hot observable */
            var deliverySettingsChangedSubject = new System.Reactive.Subjects.Subject<IDeliverySettings>();

            // The first Publish().RefCount() shares one upstream subscription, so
            // hostDeliverySettings and the template cache update once per settings change.
            // DistinctUntilChanged emits only when the overall enabled flag flips, so repeated
            // enabled settings do not open a second order subscription.
            var smsNotificationsEnabled =
                PluginContext
                    .Notifications
                    .DeliverySettingsChanged
                    .Merge(deliverySettingsChangedSubject)
                    .Do(settings => hostDeliverySettings = settings)
                    .Do(SmsTemplatesRunner.UpdateCachedTemplates)
                    .Publish()
                    .RefCount()
                    .Select(settings => settings.IsAnySmsNotificationEnabled())
                    .DistinctUntilChanged()
                    .Publish()
                    .RefCount();

            var smsNotificationEnabledObservable =
                smsNotificationsEnabled
                    .Where(isEnabled => isEnabled);

            var smsNotificationDisabledObservable =
                smsNotificationsEnabled
                    .Where(isEnabled => !isEnabled);

            var eventLoop = new EventLoopScheduler();
            // Each enable opens an order-change subscription that lasts until the next disable;
            // ObserveOn moves all handling onto the single eventLoop thread, one event at a time.
            var resourcesDisposable =
                smsNotificationEnabledObservable
                    .SelectMany(
                        _ => PluginContext
                            .Notifications
                            .DeliveryOrderChanged
                            .TakeUntil(smsNotificationDisabledObservable))
                    .ObserveOn(eventLoop)
                    .Subscribe(DeliveryChangedHandler);

            // Pushes the current host settings after the pipeline is subscribed, because a Subject
            // does not replay and an earlier push would be lost. Completing it leaves the merged
            // stream fed by DeliverySettingsChanged alone.
            deliverySettingsChangedSubject.OnNext(PluginContext.Operations.GetHostDeliverySettings());
            deliverySettingsChangedSubject.OnCompleted();
            deliverySettingsChangedSubject.Dispose();

            // Held in resourcesHolder so Dispose stops the order subscription and the event-loop
            // thread.
            resourcesHolder.Add(resourcesDisposable);
            resourcesHolder.Add(eventLoop);
        }

        private void InitStorage()
        {
            var storageDirectory = PluginContext.Integration.GetDataStorageDirectoryPath();
            storage = new StateStorage(System.IO.Path.Combine(storageDirectory, "NotificationStateStore.sdf"));
            resourcesHolder.Add(storage);
            // Runs once per plugin instance, before any order event can be handled.
            storage.CleanupOldData();
        }
    }
}
