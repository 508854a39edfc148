using System;

namespace Brarovo.Front.Api.Attributes.JetBrains
{
	/// <summary>
	/// The value is never null.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class NotNullAttribute : Attribute
	{
	}

	/// <summary>
	/// The value may be null.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class CanBeNullAttribute : Attribute
	{
	}

	/// <summary>
	/// Part of the public plugin API, used outside this assembly.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, Inherited = false)]
	public sealed class PublicAPIAttribute : Attribute
	{
	}

	/// <summary>
	/// The named parameter is a composite format string for string.Format.
	/// </summary>
	[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method)]
	public sealed class StringFormatMethodAttribute : Attribute
	{
		public StringFormatMethodAttribute(string formatParameterName)
		{
			FormatParameterName = formatParameterName;
		}

		public string FormatParameterName { get; }
	}
}
