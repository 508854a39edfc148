/*
 * Rows live in an in-memory dictionary keyed by delivery id. The dictionary is loaded from the XML
 * file once at construction, and the whole file is rewritten after any change. Every public method
 * takes the same lock, so reads and writes from different threads do not interleave.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Brarovo.Front.Api.Data.Brd;

namespace Brarovo.Front.Api.DeliverySms
{
    /// <summary>
    /// Remembers per delivery what was sent (one <see cref="NotificationStatus"/> row each) in an XML file,
    /// so a restarted plugin does not send again what it sent before.
    /// </summary>
    public sealed class StateStorage : IDisposable
    {
        /// <summary>
        /// Rows not changed for this long are dropped by <see cref="CleanupOldData"/>.
        /// </summary>
        private static readonly TimeSpan DataLifetime = TimeSpan.FromDays(7);

        /// <summary>
        /// A single static serializer is reused for every read and write of the row list.
        /// </summary>
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(List<NotificationStatus>));

        private readonly object sync = new object();
        private readonly string filePath;
        private readonly Dictionary<Guid, NotificationStatus> rows;

        /// <summary>
        /// A missing file starts an empty store. A file listing the same DeliveryId twice makes
        /// ToDictionary throw, so construction fails.
        /// </summary>
        public StateStorage(string filePath)
        {
            this.filePath = filePath;
            if (File.Exists(filePath))
            {
                using (var stream = File.OpenRead(filePath))
                {
                    rows = ((List<NotificationStatus>)Serializer.Deserialize(stream)).ToDictionary(row => row.DeliveryId);
                }
            }
            else
            {
                rows = new Dictionary<Guid, NotificationStatus>();
            }
        }

        /// <summary>
        /// Returns the stored row object itself, or null for an unknown id.
        /// </summary>
        public NotificationStatus TryGetByDeliveryId(Guid deliveryId)
        {
            lock (sync)
            {
                NotificationStatus row;
                return rows.TryGetValue(deliveryId, out row) ? row : null;
            }
        }

        /// <summary>
        /// The row is replaced as a whole, and ModificationTime is reset to now, so cleanup age is
        /// measured from the last save.
        /// </summary>
        public void SaveOrUpdate(Guid deliveryId, DeliverySmsSendingEventType sendingEvent, decimal orderTotalSum, decimal orderResultSum)
        {
            lock (sync)
            {
                rows[deliveryId] = new NotificationStatus
                {
                    DeliveryId = deliveryId,
                    DeliverySmsSendingEvent = sendingEvent,
                    OrderTotalSum = orderTotalSum,
                    OrderResultSum = orderResultSum,
                    ModificationTime = DateTime.Now
                };
                Save();
            }
        }

        public void Delete(Guid deliveryId)
        {
            lock (sync)
            {
                // The file is rewritten only when a row was actually removed.
                if (rows.Remove(deliveryId))
                {
                    Save();
                }
            }
        }

        public void CleanupOldData()
        {
            lock (sync)
            {
                // For example, a row last changed eight days ago exceeds the seven-day lifetime
                // and is dropped, while one changed exactly seven days ago is kept. The ids are
                // collected into a list first because removing entries while enumerating Values
                // would throw.
                var oldIds = rows.Values.Where(row => DateTime.Now - row.ModificationTime > DataLifetime).Select(row => row.DeliveryId).ToList();
                oldIds.ForEach(id => rows.Remove(id));
                if (oldIds.Count > 0)
                {
                    Save();
                }
            }
        }

        /// <summary>
        /// Callers hold the lock. The full row set is written to a .tmp file first, so a failure
        /// during serialization leaves the existing file unchanged. The old file is deleted before
        /// the move because File.Move does not overwrite an existing destination.
        /// </summary>
        private void Save()
        {
            var tempPath = filePath + ".tmp";
            using (var stream = File.Create(tempPath))
            {
                Serializer.Serialize(stream, rows.Values.ToList());
            }
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            File.Move(tempPath, filePath);
        }

        public void Dispose()
        {
            // Each change is written when it is made; no file stays open.
        }
    }
}
