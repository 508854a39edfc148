using System;
using System.Collections.Generic;
using Brarovo.Front.Api.Data.Brd;
using Brarovo.Front.Api.Data.Organization;
using Brarovo.Front.Api.Devices;

namespace Brarovo.Front.Api
{
	/// <summary>
	/// Operations on the terminal's data and devices.
	/// </summary>
	public interface IOperationService
	{
		/// <summary>
		/// Shows an error message to the terminal's users; source names who reports it.
		/// </summary>
		void AddErrorMessage(string message, string source);

		IDeliverySettings GetHostDeliverySettings();

		/// <summary>
		/// The delivery order and the other shown parts it was split into.
		/// Throws <see cref="Exceptions.EntityNotFoundException"/> when the order is gone.
		/// </summary>
		IReadOnlyList<IDeliveryOrder> GetRelatedDeliveryOrders(IDeliveryOrder deliveryOrder);

		/// <summary>
		/// Registers a cash register driver; disposing the result unregisters it. Throws
		/// <see cref="Exceptions.LicenseRestrictionException"/> when the licence does not allow it.
		/// </summary>
		IDisposable RegisterCashRegisterFactory(ICashRegisterFactory factory);
	}

	/// <summary>
	/// Host operations that only the host's own plugins use (see <see cref="PluginContext.Services"/>).
	/// </summary>
	public interface IOperationServiceInternal
	{
		/// <summary>
		/// Sends an SMS about a delivery order through the host's SMS gateway.
		/// </summary>
		SmsSendingResult SendDeliverySms(string phone, string message, int deliveryNumber, IDeliveryOrder deliveryOrder);
	}

	/// <summary>
	/// How the host's SMS gateway answered.
	/// </summary>
	[Serializable]
	public sealed class SmsSendingResult
	{
		public SmsSendingResult(bool isError, string errorText)
		{
			IsError = isError;
			ErrorText = errorText;
		}

		public bool IsError { get; }

		public string ErrorText { get; }
	}
}
