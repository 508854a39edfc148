/*
 * LINQ to SQL row of the NotificationStatus table, with one record per DeliveryId as primary key.
 * It holds the last saved SMS event and the two order sums that later order changes are compared
 * against.
 */
namespace Brarovo.Front.Api.DeliverySms
{
    using System;
    using System.Data.Linq.Mapping;

    using Data.Brd;

    [Table(Name = "NotificationStatus")]
    public sealed class NotificationStatus
    {
        [Column(IsPrimaryKey = true)]
        public Guid DeliveryId { get; set; }

        [Column(CanBeNull = false)]
        public decimal OrderTotalSum { get; set; }

        [Column(CanBeNull = false)]
        public decimal OrderResultSum { get; set; }

        [Column(CanBeNull = false)]
        public DeliverySmsSendingEventType DeliverySmsSendingEvent { get; set; }

        [Column(CanBeNull = false)]
        public DateTime ModificationTime { get; set; }
    }
}
