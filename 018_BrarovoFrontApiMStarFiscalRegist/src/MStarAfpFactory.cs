/*
 * Supplies the cash-register factory for the MStar AFP device: it announces its code name, builds
 * one set of default device settings at construction, and creates a register for a device id and
 * settings. The defaults combine the setting objects found by reflection on MStarAfpSettings with
 * a line width, a protocol-version choice, one payment type and a tax list. Which version is the
 * default and which VAT items appear depend on the current year when the factory is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Brarovo.Front.Api.Data.Common;
using Brarovo.Front.Api.Data.Device.Results;
using Brarovo.Front.Api.Data.Device.Settings;
using Brarovo.Front.Api.Devices;

namespace Brarovo.Front.Api.MStarFiscalRegister
{
    internal sealed class MStarAfpFactory : MarshalByRefObject, ICashRegisterFactory
    {
        /// <summary>
        /// Used both as CodeName and as the Code of the default settings.
        /// </summary>
        private const string CashRegisterName = "MStar AFP";

        /// <summary>
        /// A null lease under .NET remoting means this object's lease never expires while it is
        /// shared across application domains.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public MStarAfpFactory()
        {
            // Built once per factory, so the year check below reflects when the factory was
            // constructed, not when a register is created.
            DefaultDeviceSettings = InitDefaultDeviceSettings();
        }

        public string CodeName
        {
            get { return CashRegisterName; }
        }

        public DeviceSettings DefaultDeviceSettings { get; }

        private DeviceSettings InitDefaultDeviceSettings()
        {
            const int defaultLineLength = 42;
            const int minLineLength = 10;
            const int maxLineLength = 100;
            // In 2024 this is true: version 1.05 becomes the default and vat20 and vat120 are
            // listed. In 2018 it is false: version 1.0 becomes the default and vat18 and vat118
            // are listed.
            bool isActual2019Year = DateTime.Now.Year >= 2019;

            // Settings collects every static non-public field of MStarAfpSettings and casts it to
            // DeviceSetting. A new field of another type there would throw here. The line width
            // defaults to 42, within 10 to 100.
            CashRegisterSettings setting = new CashRegisterSettings
            {
                Code = CodeName,
                Settings = typeof (MStarAfpSettings).GetFields(BindingFlags.Static | BindingFlags.NonPublic)
                    .Select(info => (DeviceSetting) info.GetValue(null))
                    .ToList(),
                Font0Width = new DeviceNumberSetting
                {
                    Name = "Font0Width",
                    Value = defaultLineLength,
                    Label = "Символов в строке",
                    MaxValue = maxLineLength,
                    MinValue = minLineLength,
                    SettingKind = DeviceNumberSettingKind.Default
                },
                OfdProtocolVersion = new DeviceCustomEnumSetting
                {
                    Name = "OfdProtocolVersion",
                    Label = "Версия ФФД",
                    Values = new List<DeviceCustomEnumSettingValue>
                    {
                        new DeviceCustomEnumSettingValue
                        {
                            Name = "1.0",
                            IsDefault = !isActual2019Year,
                            Label = "1.0"
                        },
                        new DeviceCustomEnumSettingValue
                        {
                            Name = "1.05",
                            IsDefault = isActual2019Year,
                            Label = "1.05"
                        },
                        new DeviceCustomEnumSettingValue
                        {
                            Name = "1.1",
                            IsDefault = false,
                            Label = "1.1"
                        }
                    }
                },
                FiscalRegisterPaymentTypes = new List<FiscalRegisterPaymentType>
                {
                    new FiscalRegisterPaymentType
                    {
                        // Only cash, with Id "0", is offered by default.
                        Id = "0",
                        Name = "Наличные"
                    },
                },
                FiscalRegisterTaxItems = new List<FiscalRegisterTaxItem>
                {
                    isActual2019Year ? MStarAfp.vat20 : MStarAfp.vat18,
                    MStarAfp.vat10,
                    isActual2019Year ? MStarAfp.vat120 : MStarAfp.vat118,
                    MStarAfp.vat110,
                    MStarAfp.vat0,
                    MStarAfp.noVat
                }
            };
            return setting;
        }

        public ICashRegister Create(Guid deviceId, CashRegisterSettings settings)
        {
            // Null settings are rejected here, before MStarAfp is constructed.
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            return new MStarAfp(deviceId, settings);
        }
    }
}
