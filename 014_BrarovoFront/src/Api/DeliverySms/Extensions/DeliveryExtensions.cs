/*
 * Helpers for delivery SMS notifications. GetDeliverySmsSendingEventType reduces an order to one
 * event. GetTemplate maps that event to the matching text in the admin's template set.
 * IsAnySmsNotificationEnabled tells whether any template is filled in at all. ReducedStringView
 * builds the short address text that templates can insert.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Front.Api.Data.Brd;
using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.Data.Organization;
using Brarovo.Front.Api.DeliverySms.Resources;

namespace Brarovo.Front.Api.DeliverySms.Extensions
{
    public static class DeliveryExtensions
    {
        /// <summary>
        /// The SMS event of the order's present state: a deleted or cancelled order is removed, then the
        /// delivery status decides; a new order (created, confirmed, printed, sent) goes by its kitchen items:
        /// all cooked - cooking completed, any started - cooking started, else accepted.
        /// </summary>
        public static DeliverySmsSendingEventType GetDeliverySmsSendingEventType(this IDeliveryOrder delivery)
        {
            // Removal is checked before anything else, so a deleted order is reported as removed
            // whatever its delivery status is.
            if (delivery.Status == OrderStatus.Deleted || delivery.DeliveryStatus == DeliveryStatus.Cancelled)
            {
                return DeliverySmsSendingEventType.DeliveryOrderRemoved;
            }
            // Statuses not listed in this switch fall through to the kitchen-item checks below.
            switch (delivery.DeliveryStatus)
            {
                case DeliveryStatus.Unconfirmed:
                    return DeliverySmsSendingEventType.Unconfirmed;
                case DeliveryStatus.Awaiting:
                    return DeliverySmsSendingEventType.Waiting;
                case DeliveryStatus.OnTheWay:
                    return DeliverySmsSendingEventType.OnWay;
                case DeliveryStatus.Delivered:
                    return DeliverySmsSendingEventType.ReadyForServe;
                case DeliveryStatus.Closed:
                    return DeliverySmsSendingEventType.OrderFinished;
            }
            // Only cooking items that are not deleted count; other item types are ignored.
            var items = delivery.Items.OfType<IOrderCookingItem>().Where(item => !item.Deleted).ToList();
            // The Count check is needed because All returns true on an empty list; without it, an
            // order with no cooking items would be reported as CookingCompleted instead of
            // Accepted.
            if (items.Count > 0 && items.All(item => item.Status >= OrderItemStatus.CookingCompleted))
            {
                return DeliverySmsSendingEventType.CookingCompleted;
            }
            // This relies on the order of the OrderItemStatus values. For example, with one item
            // CookingCompleted and one CookingStarted, the All check fails, Any succeeds, and the
            // result is CookingStarted.
            if (items.Any(item => item.Status >= OrderItemStatus.CookingStarted))
            {
                return DeliverySmsSendingEventType.CookingStarted;
            }
            return DeliverySmsSendingEventType.Accepted;
        }

        /// <summary>
        /// The admin's template for the event; an order closed or delivered takes the Delivered one.
        /// Null for an event without a template.
        /// </summary>
        public static string GetTemplate(this DeliverySmsNotificationTemplates templates, DeliverySmsSendingEventType eventType)
        {
            // ReadyForServe and OrderFinished share the Delivered template, and removal uses the
            // Cancelled one.
            switch (eventType)
            {
                case DeliverySmsSendingEventType.Unconfirmed:
                    return templates.ChangeToUnconfirmedStatus;
                case DeliverySmsSendingEventType.Accepted:
                    return templates.ChangeToNewStatus;
                case DeliverySmsSendingEventType.CookingStarted:
                    return templates.ChangeToCookingStartedStatus;
                case DeliverySmsSendingEventType.CookingCompleted:
                    return templates.ChangeToCookingCompletedStatus;
                case DeliverySmsSendingEventType.Waiting:
                    return templates.ChangeToWaitingStatus;
                case DeliverySmsSendingEventType.OnWay:
                    return templates.ChangeToOnWayStatus;
                case DeliverySmsSendingEventType.ReadyForServe:
                case DeliverySmsSendingEventType.OrderFinished:
                    return templates.ChangeToDeliveredStatus;
                case DeliverySmsSendingEventType.DeliveryOrderRemoved:
                    return templates.ChangeToCancelledStatus;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns false when settings or its template set is null. It returns true if any template
        /// is non-empty, including SumChange, which GetTemplate never returns.
        /// </summary>
        public static bool IsAnySmsNotificationEnabled(this IDeliverySettings settings)
        {
            var templates = settings?.SmsNotificationTemplates;
            return templates != null && new[]
            {
                templates.SumChange, templates.ChangeToUnconfirmedStatus, templates.ChangeToNewStatus,
                templates.ChangeToCookingStartedStatus, templates.ChangeToCookingCompletedStatus, templates.ChangeToWaitingStatus,
                templates.ChangeToOnWayStatus, templates.ChangeToDeliveredStatus, templates.ChangeToCancelledStatus
            }.Any(template => !string.IsNullOrEmpty(template));
        }

        /// <summary>
        /// The short form of an address: "г. City, ул. Street, д. House, кв. Flat" (parts it lacks are left out).
        /// </summary>
        public static string ReducedStringView(this IAddress address)
        {
            // The address must not be null, but a missing Street or City is tolerated. Parts are
            // appended in the order city, street, house, building, flat and joined by spaces.
            // TrimEnd(',') removes commas only at the very end of the joined string, so a
            // separator left by the last present part does not dangle.
            var parts = new List<string>();
            AddPart(parts, DeliverySmsLocalResources.ReducedAddressCityFormat, address.Street?.City?.Name);
            AddPart(parts, DeliverySmsLocalResources.ReducedAddressStreetFormat, address.Street?.Name);
            AddPart(parts, DeliverySmsLocalResources.ReducedAddressHouseFormat, address.House);
            AddPart(parts, DeliverySmsLocalResources.ReducedAddressBuildingFormat, address.Building);
            AddPart(parts, DeliverySmsLocalResources.ReducedAddressFlatFormat, address.Flat);
            return string.Join(" ", parts).TrimEnd(',');
        }

        /// <summary>
        /// A null, empty or whitespace value is skipped entirely, so its format string is never
        /// used.
        /// </summary>
        private static void AddPart(List<string> parts, string format, string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                parts.Add(string.Format(format, value));
            }
        }
    }
}
