/*
 * Engine exception whose end-user message is null unless the two-string constructor is used.
 */
using System;
using jalneLio.Common;

namespace LoyaltyProgramEngine.Exceptions
{
	public class LoyaltyProgramEngineException : ApplicationException, IEndUserException
	{
		public LoyaltyProgramEngineException(string message) : base(message)
		{
		}

		public LoyaltyProgramEngineException(string message, string endUserMessage) : base(message)
		{
			EndUserMessage = endUserMessage;
		}

		/// <summary>
		/// A call with exactly two strings binds to the end-user constructor, not this one.
		/// </summary>
		public LoyaltyProgramEngineException(string messageFormat, params object[] parameters)
			: base(string.Format(messageFormat, parameters))
		{
		}

		public string EndUserMessage { get; private set; }
		public Exception BaseException => this;
	}
}
