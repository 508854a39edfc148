/*
 * Carries a template parse or compile failure, keeping the underlying exception as its cause.
 */
using System;

namespace LoyaltyProgramEngine.Razor.Exceptions
{
	internal sealed class TemplateCompilationException : Exception
	{
		public TemplateCompilationException(string message, Exception innerException) : base(message, innerException){}
	}
}
