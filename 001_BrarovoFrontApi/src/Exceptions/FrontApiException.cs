using System;
using System.Runtime.Serialization;

namespace Brarovo.Front.Api.Exceptions
{
	/// <summary>
	/// Base of the exceptions the host and plugins throw to each other; serializable so it can
	/// cross the remoting boundary.
	/// </summary>
	[Serializable]
	public class FrontApiException : Exception
	{
		public FrontApiException()
		{
		}

		public FrontApiException(string message)
			: base(message)
		{
		}

		public FrontApiException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		protected FrontApiException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// A device failed or refused the operation.
	/// </summary>
	[Serializable]
	public class DeviceException : FrontApiException
	{
		public DeviceException(string message)
			: base(message)
		{
		}

		protected DeviceException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// The host refuses the work: the licence the plugin needs is not there.
	/// </summary>
	[Serializable]
	public class LicenseRestrictionException : FrontApiException
	{
		public LicenseRestrictionException(string message)
			: base(message)
		{
		}

		protected LicenseRestrictionException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// The host could not register a payment system or device factory.
	/// </summary>
	[Serializable]
	public class PaymentSystemRegistrationException : FrontApiException
	{
		public PaymentSystemRegistrationException(string message)
			: base(message)
		{
		}

		protected PaymentSystemRegistrationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// The entity asked for is not (or no longer) known to the host.
	/// </summary>
	[Serializable]
	public class EntityNotFoundException : FrontApiException
	{
		public EntityNotFoundException(string message)
			: base(message)
		{
		}

		protected EntityNotFoundException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// The host could not reach the server the operation needs.
	/// </summary>
	[Serializable]
	public class ServerConnectionException : FrontApiException
	{
		public ServerConnectionException(string message)
			: base(message)
		{
		}

		protected ServerConnectionException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
