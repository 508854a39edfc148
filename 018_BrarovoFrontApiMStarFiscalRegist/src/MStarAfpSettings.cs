/*
 * Gives typed access to one CashRegisterSettings instance for the MStar AFP register. Four
 * settings (access key, COM port, debug mode and baud rate) are looked up by name in the generic
 * Settings list. Their defaults are the private static fields here, which the factory gathers by
 * reflection. The other values are read straight from dedicated properties of the wrapped object.
 * Nothing is copied, so reads always reflect the current state of that object.
 */
using System.Linq;
using Brarovo.Front.Api.Data.Device.Results;
using Brarovo.Front.Api.Data.Device.Settings;

namespace Brarovo.Front.Api.MStarFiscalRegister
{
    /// <summary>
    /// Настройки, параметризующие взаимодействие официанта с MStar AFP ККМ
    /// </summary>
    public sealed class MStarAfpSettings
    {
        private readonly CashRegisterSettings cashRegisterSettings;

        /// <summary>
        /// Default access key "PIRI", up to 255 characters; its Name must match the lookup in
        /// AccessKey.
        /// </summary>
        private static readonly DeviceStringSetting DefaultAccessKey = new DeviceStringSetting
        {
            Name = "AccessKey",
            Label = "Пароль доступа",
            Value = "PIRI",
            MaxLength = 255
        };

        /// <summary>
        /// COM port defaults to 1 and may range from 1 to 999.
        /// </summary>
        private static readonly DeviceNumberSetting DefaultComPortNumber = new DeviceNumberSetting
        {
            Name = "ComPortNumber",
            Value = 1,
            Label = "COM порт устройства",
            MaxValue = 999,
            MinValue = 1,
            SettingKind = DeviceNumberSettingKind.Default
        };

        private static readonly DeviceBooleanSetting DefaultDebugMode = new DeviceBooleanSetting
        {
            Name = "DebugMode",
            Value = false,
            Label = "Расширенный лог/режим отладки",

        };

        /// <summary>
        /// Seven baud rates are offered; only 115200 is marked as the default.
        /// </summary>
        private static readonly DeviceCustomEnumSetting DefaultBaudRate = new DeviceCustomEnumSetting
        {
            Name = "BaudRate",
            Label = "Скорость обмена",
            Values = new[]{
                new DeviceCustomEnumSettingValue
                {
                    Name = "2400",
                    IsDefault = false,
                    Label = "2400"
                },
                new DeviceCustomEnumSettingValue
                {
                    Name = "4800",
                    IsDefault = false,
                    Label = "4800"
                },
                new DeviceCustomEnumSettingValue
                {
                    Name = "9600",
                    IsDefault = false,
                    Label = "9600"
                },
                new DeviceCustomEnumSettingValue
                {
                    Name = "19200",
                    IsDefault = false,
                    Label = "19200"
                },
                new DeviceCustomEnumSettingValue
                {
                    Name = "38400",
                    IsDefault = false,
                    Label = "38400"
                },
                new DeviceCustomEnumSettingValue
                {
                    Name = "57600",
                    IsDefault = false,
                    Label = "57600"
                },
                new DeviceCustomEnumSettingValue
                {
                    Name = "115200",
                    IsDefault = true,
                    Label = "115200"
                }
            }.ToList()
        };

        public CashRegisterSettings CashRegisterSettings { get { return cashRegisterSettings; } }

        public MStarAfpSettings(CashRegisterSettings cashRegisterSettings)
        {
            this.cashRegisterSettings = cashRegisterSettings;
        }

        /// <summary>
        /// Returns the first setting whose Name matches, or null when none does. A match of a
        /// different setting type throws InvalidCastException on the cast.
        /// </summary>
        private T GetSetting<T>(string name) where T : DeviceSetting
        {
            return (T)cashRegisterSettings.Settings.FirstOrDefault(setting => setting.Name == name);
        }

        /// <summary>
        /// Hands back the wrapped list itself, so callers that change it change the stored
        /// settings.
        /// </summary>
        public System.Collections.Generic.List<FiscalRegisterPaymentType> FiscalRegisterPaymentItems
        {
            get
            {
                return cashRegisterSettings.FiscalRegisterPaymentTypes;
            }
        }

        public System.Collections.Generic.List<FiscalRegisterTaxItem> FiscalRegisterTaxItems
        {
            get { return cashRegisterSettings.FiscalRegisterTaxItems; }
        }

        public DeviceCustomEnumSetting OfdProtocolVersion
        {
            get { return cashRegisterSettings.OfdProtocolVersion; }
        }

        public DeviceStringSetting AccessKey
        {
            // Null if the Settings list has no entry named "AccessKey", so callers must check
            // before reading Value.
            get { return GetSetting<DeviceStringSetting>("AccessKey"); }
        }

        public DeviceNumberSetting Font0Width
        {
            get { return cashRegisterSettings.Font0Width; }
        }

        public DeviceNumberSetting ComPortNumber
        {
            get { return GetSetting<DeviceNumberSetting>("ComPortNumber"); }
        }

        public DeviceBooleanSetting DebugMode
        {
            get { return GetSetting<DeviceBooleanSetting>("DebugMode"); }
        }

        public DeviceCustomEnumSetting BaudRate
        {
            get { return GetSetting<DeviceCustomEnumSetting>("BaudRate"); }
        }
    }
}
