// Part of the POS terminal stand-in (see Host.cs): the terminal's operations over in-memory data.
// Licences can't be had here: licensed work (registering a cash register driver) is always refused.
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Front.Api;
using Brarovo.Front.Api.Data.Brd;
using Brarovo.Front.Api.Data.Organization;
using Brarovo.Front.Api.Devices;
using Brarovo.Front.Api.Exceptions;
using jalneLio.Common.Logging;

namespace FrontHost
{
	public sealed class HostOperations : IOperationService, IOperationServiceInternal
	{
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(HostOperations));

		/// <summary>
		/// The licence module the running plugin needs (from its PluginLicenseModuleId).
		/// </summary>
		public int? LicenseModuleId { get; set; }

		public HostDeliverySettings DeliverySettings { get; set; } = new HostDeliverySettings();

		/// <summary>
		/// The delivery orders the terminal shows, split parts included.
		/// </summary>
		public List<IDeliveryOrder> DeliveryOrders { get; } = new List<IDeliveryOrder>();

		public void AddErrorMessage(string message, string source)
		{
			Log.Error("Shown to users: " + string.Format(message, source));
		}

		public IDeliverySettings GetHostDeliverySettings()
		{
			return DeliverySettings;
		}

		public IReadOnlyList<IDeliveryOrder> GetRelatedDeliveryOrders(IDeliveryOrder deliveryOrder)
		{
			var mainId = deliveryOrder.SourceId ?? deliveryOrder.DeliveryId;
			lock (DeliveryOrders)
			{
				if (!DeliveryOrders.Any(o => o.Id == deliveryOrder.Id))
					throw new EntityNotFoundException("Delivery order " + deliveryOrder.Id + " is not found.");
				return DeliveryOrders.Where(o => (o.SourceId ?? o.DeliveryId) == mainId).ToList();
			}
		}

		public IDisposable RegisterCashRegisterFactory(ICashRegisterFactory factory)
		{
			throw new LicenseRestrictionException("Cash register '" + factory.CodeName + "' is not registered: this terminal has no licence for module " + LicenseModuleId + ".");
		}

		/// <summary>
		/// The terminal's SMS gateway: prints the SMS it would send.
		/// </summary>
		public SmsSendingResult SendDeliverySms(string phone, string message, int deliveryNumber, IDeliveryOrder deliveryOrder)
		{
			Console.WriteLine("SMS to " + phone + " (delivery #" + deliveryNumber + "): " + message);
			return new SmsSendingResult(false, null);
		}
	}

	public sealed class HostDeliverySettings : IDeliverySettings
	{
		public DeliverySmsNotificationTemplates SmsNotificationTemplates { get; set; } = new DeliverySmsNotificationTemplates();
	}
}
