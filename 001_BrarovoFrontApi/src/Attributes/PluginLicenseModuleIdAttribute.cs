using System;

namespace Brarovo.Front.Api.Attributes
{
	/// <summary>
	/// The licence module a plugin needs; the host refuses licensed work without it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class PluginLicenseModuleIdAttribute : Attribute
	{
		public PluginLicenseModuleIdAttribute(int moduleId)
		{
			ModuleId = moduleId;
		}

		public int ModuleId { get; }
	}
}
