/*
 * Carries a failure raised while running a compiled template, keeping the original exception as
 * cause.
 */
using System;

namespace LoyaltyProgramEngine.Razor.Exceptions
{
	internal sealed class TemplateExecutionException : Exception
	{
		public TemplateExecutionException(string message, Exception innerException) : base(message, innerException){}
	}
}
