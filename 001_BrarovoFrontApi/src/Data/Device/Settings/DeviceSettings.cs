using System;
using System.Collections.Generic;

namespace Brarovo.Front.Api.Data.Device.Settings
{
	/// <summary>
	/// The settings of a device; the host edits and stores them, the driver reads them.
	/// </summary>
	[Serializable]
	public class DeviceSettings
	{
		/// <summary>
		/// Start the device when the terminal starts (and again after setup).
		/// </summary>
		public bool Autorun { get; set; }
	}

	[Serializable]
	public class CashRegisterSettings : DeviceSettings
	{
		/// <summary>
		/// The driver's code name (see <see cref="Devices.ICashRegisterFactory.CodeName"/>).
		/// </summary>
		public string Code { get; set; }

		/// <summary>
		/// The driver's own settings, by name.
		/// </summary>
		public List<DeviceSetting> Settings { get; set; }

		public DeviceNumberSetting Font0Width { get; set; }
		public DeviceCustomEnumSetting OfdProtocolVersion { get; set; }
		public List<FiscalRegisterPaymentType> FiscalRegisterPaymentTypes { get; set; }
		public List<FiscalRegisterTaxItem> FiscalRegisterTaxItems { get; set; }
	}

	/// <summary>
	/// One setting as the host shows it: its name, its label and (in the subclasses) its value.
	/// </summary>
	[Serializable]
	public abstract class DeviceSetting
	{
		public string Name { get; set; }
		public string Label { get; set; }
	}

	[Serializable]
	public sealed class DeviceStringSetting : DeviceSetting
	{
		public string Value { get; set; }
		public int MaxLength { get; set; }
	}

	[Serializable]
	public sealed class DeviceNumberSetting : DeviceSetting
	{
		public int Value { get; set; }
		public int MinValue { get; set; }
		public int MaxValue { get; set; }
		public DeviceNumberSettingKind SettingKind { get; set; }
	}

	public enum DeviceNumberSettingKind
	{
		Default
	}

	[Serializable]
	public sealed class DeviceBooleanSetting : DeviceSetting
	{
		public bool Value { get; set; }
	}

	/// <summary>
	/// A choice among values; the chosen one is the one marked default.
	/// </summary>
	[Serializable]
	public sealed class DeviceCustomEnumSetting : DeviceSetting
	{
		public List<DeviceCustomEnumSettingValue> Values { get; set; }
	}

	[Serializable]
	public sealed class DeviceCustomEnumSettingValue
	{
		public string Name { get; set; }
		public string Label { get; set; }
		public bool IsDefault { get; set; }
	}

	/// <summary>
	/// A payment type as the fiscal register numbers it.
	/// </summary>
	[Serializable]
	public sealed class FiscalRegisterPaymentType
	{
		public string Id { get; set; }
		public string Name { get; set; }
	}

	/// <summary>
	/// A VAT rate as the fiscal register numbers it.
	/// </summary>
	[Serializable]
	public sealed class FiscalRegisterTaxItem
	{
		/// <param name="isCalculated">a rate computed from a sum that includes it, such as 20/120</param>
		public FiscalRegisterTaxItem(string taxId, bool isTaxable, bool isCalculated, decimal taxPercent, string name)
		{
			TaxId = taxId;
			IsTaxable = isTaxable;
			IsCalculated = isCalculated;
			TaxPercent = taxPercent;
			Name = name;
		}

		public string TaxId { get; }
		public bool IsTaxable { get; }
		public bool IsCalculated { get; }
		public decimal TaxPercent { get; }
		public string Name { get; }
	}
}
