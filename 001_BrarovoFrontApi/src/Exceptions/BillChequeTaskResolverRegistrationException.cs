/*
 * An exception type with no members of its own; its four constructors only forward to
 * FrontApiException.
 */
using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.Attributes.JetBrains;

namespace Brarovo.Front.Api.Exceptions
{
	[Serializable]
	[PublicAPI]
	public class BillChequeTaskResolverRegistrationException: FrontApiException
	{
		[PublicAPI]
		public BillChequeTaskResolverRegistrationException()
		{
		}

		/// <summary>
		/// The message is formatted at once, so a {1} placeholder with one argument makes
		/// string.Format throw FormatException.
		/// </summary>
		[StringFormatMethod("messageFormat")]
		[PublicAPI]
		public BillChequeTaskResolverRegistrationException(string messageFormat, params object[] args)
			: base(string.Format(messageFormat, args))
		{
		}

		[PublicAPI]
		public BillChequeTaskResolverRegistrationException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Private; deserialization alone calls it.
		/// </summary>
		private BillChequeTaskResolverRegistrationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
