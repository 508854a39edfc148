/*
 * Drives a fiscal cash register over a serial port through an AlfaProtocolDriver and implements
 * ICashRegister for receipts, X and Z reports, sessions, pay-ins and pay-outs, corrections and
 * non-fiscal text. Start builds the driver from the settings. It then reads the tax list, the
 * sixteen payment slots and the firmware version into fields that receipt printing depends on.
 * Most operations first call ResetDeviceState to close or cancel a document left open, then open a
 * document on the register, add data and close it. Driver calls are wrapped by
 * ExecuteWithHandling, which logs failures and rethrows them as DeviceException. Operations that
 * change totals end with GetCashRegisterData, which reads the counters back from the register.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Brarovo.Front.Api.Data.Device;
using Brarovo.Front.Api.Data.Device.Results;
using Brarovo.Front.Api.Data.Device.Settings;
using Brarovo.Front.Api.Data.Device.Tasks;
using Brarovo.Front.Api.Data.Security;
using Brarovo.Front.Api.Devices;
using Brarovo.Front.Api.Exceptions;
using Brarovo.Front.Api.MStarFiscalRegister.Driver;
using Brarovo.Front.Api.MStarFiscalRegister.Resources;
using Brarovo.Front.Api.UI;

namespace Brarovo.Front.Api.MStarFiscalRegister
{
    /// <summary>
    /// Драйвер кассовой панели MStar AFP с протоколом "Альфа".
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    internal sealed class MStarAfp : MarshalByRefObject, ICashRegister
    {
        #region Constants

        /// <summary>
        /// Ставка НДС 20% (с 01.01.2019),
        /// первый элемент в списке доступных ставок с 2019 года.
        /// </summary>
        public static readonly FiscalRegisterTaxItem vat20 = new FiscalRegisterTaxItem("0", true, false, 20m, "НДС 20%");

        /// <summary>
        /// Ставка НДС 18% (до 01.01.2019).
        /// </summary>
        public static readonly FiscalRegisterTaxItem vat18 = new FiscalRegisterTaxItem("0", true, false, 18m, "НДС 18% (20% с 01.01.2019)");

        /// <summary>
        /// Tax ID "1" at 10 percent; unlike the 20/18 pair, this code has one rate in both year
        /// branches of SetupVat.
        /// </summary>
        public static readonly FiscalRegisterTaxItem vat10 = new FiscalRegisterTaxItem("1", true, false, 10m, "НДС 10%");

        /// <summary>
        /// Начисление НДС 20/120 (с 01.01.2019).
        /// </summary>
        public static readonly FiscalRegisterTaxItem vat120 = new FiscalRegisterTaxItem("2", true, true, 20m, "НДС 20/120");

        /// <summary>
        /// Начисление НДС 18/118 (до 01.01.2019).
        /// </summary>
        public static readonly FiscalRegisterTaxItem vat118 = new FiscalRegisterTaxItem("2", true, true, 18m, "НДС 18/118 (20/120 с 01.01.2019)");

        /// <summary>
        /// Tax ID "3" at 10 percent; shares the third constructor flag with vat120 and vat118, and
        /// is used in both year branches.
        /// </summary>
        public static readonly FiscalRegisterTaxItem vat110 = new FiscalRegisterTaxItem("3", true, true, 10m, "НДС 10/110");

        /// <summary>
        /// Taxable with a zero percent rate, so GetVatId maps a taxable sale at 0% here (ID "4"),
        /// not to noVat.
        /// </summary>
        public static readonly FiscalRegisterTaxItem vat0 = new FiscalRegisterTaxItem("4", true, false, 0m, "НДС 0%");

        /// <summary>
        /// The only item with IsTaxable false, so GetVatId resolves every non-taxable sale without
        /// an explicit tax ID to "5", whatever its percent.
        /// </summary>
        public static readonly FiscalRegisterTaxItem noVat = new FiscalRegisterTaxItem("5", false, false, 0m, "БЕЗ НДС");

        /// <summary>
        /// Коды типов начисления.
        /// </summary>
        private static readonly Dictionary<ChequeTransferType, String> TransferTypeToCode = new Dictionary<ChequeTransferType, String>()
        {
            { ChequeTransferType.WorkPayment,          "1" },
            { ChequeTransferType.PaymentAgentService,  "2" },
            { ChequeTransferType.PaymentAgentPurchase, "3" },
            { ChequeTransferType.PaymentAgentOther,    "4" },
            { ChequeTransferType.PaymentAgentToQueen,  "5" },
            { ChequeTransferType.ReceivedByAgent,      "6" },
            { ChequeTransferType.PaymentByAgent,       "7" }
        };

        /// <summary>
        /// Numeric values match the text the register returns for the PaymentType setting, which
        /// SetupPayments parses with Enum.TryParse; None marks a slot that is unnamed or has an
        /// unparseable type.
        /// </summary>
        private enum PaymentTypeEnum { None = 0, Cash = 1, Card = 2, Prepay = 3, Credit = 4, Other = 5 }
        #endregion

        #region Private fields
        /// <summary>
        /// Created in Start and set to null by RemoveDevice; device operations call it directly, so
        /// they need a prior successful Start.
        /// </summary>
        private AlfaProtocolDriver driver;

        /// <summary>
        /// Read from the register in Start; DoCheque refuses a nonzero rounding amount while this
        /// is below 4420.
        /// </summary>
        private int firmwareVersion;
        /// <summary>
        /// One entry per slot index from 0 to 15, in index order, so FirstOrDefault in
        /// SetupPayments finds the lowest slot of each type.
        /// </summary>
        private List<Tuple<int, PaymentTypeEnum>> paymentTypes;
        /// <summary>
        /// Main tax list chosen by year in SetupVat; it is also what the settings expose as
        /// FiscalRegisterTaxItems.
        /// </summary>
        private List<FiscalRegisterTaxItem> taxes;
        /// <summary>
        /// The other member of each same-code rate pair; GetVatId searches it after taxes, so the
        /// rate for the other period still resolves by percent.
        /// </summary>
        private List<FiscalRegisterTaxItem> additionalTaxes;
        /// <summary>
        /// Lowest slot index of each payment type, or null when no slot has that type; DoCheque
        /// throws when it needs a missing one.
        /// </summary>
        private int? defaultCardPaymentId;
        private int? defaultPrepaymentId;
        private int? defaultCashPaymentId;
        private int? defaultCreditPaymentId;
        private int? defaultConsiderationPaymentId;
        /// <summary>
        /// Returning null gives the remoting lease no expiry, so a proxy to this MarshalByRefObject
        /// is not disconnected while idle.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }


        #endregion

        #region Constants

        // Уровень коррекции QrCode - соответствие текстов из настроек к константам API
        private static readonly Dictionary<string, int> QrCodeCorrectionToValue = new Dictionary<string, int>
        {
            { "low", 0 },
            { "medium", 1 },
            { "high", 2 },
            { "ultra", 3 }
        };

        // Кодировка размера QrCode - соответствие текстов из настроек к константам API
        private static readonly Dictionary<string, int> QrCodeSizeToValue = new Dictionary<string, int>
        {
            { "tiny", 2},
            { "small", 4},
            { "normal", 5},
            { "large", 6},
            { "extralarge", 8}
        };

        /// <summary>
        /// Строка-метка отрезки бумаги
        /// </summary>
        private const string Papercut = "-------------разрез принтера----------";

        /// <summary>
        /// Имя устройства.
        /// </summary>
        private const string deviceFriendlyName = "MStar AFP";

        /// <summary>
        /// Размер QRCode по умолчанию
        /// </summary>
        private const int DefaultSize = 5;

        /// <summary>
        /// Корректировка QRCode по умолчанию
        /// </summary>
        private const int DefaultCorrection = 0;

        #endregion

        #region Device State

        /// <summary>
        /// Состояние адаптера.
        /// При старте адаптера - меняется на started.
        /// При останове адаптера - меняется на stopped.
        /// </summary>
        private State state = State.Starting;

        /// <summary>
        /// Текст сообщения о состоянии устройства.
        /// </summary>
        private string statusMessage = "";

        /// <summary>
        /// Изменить состояние устройства.
        /// </summary>
        /// <param name="newState">Новое состояние устройства</param>
        /// <param name="message">Информация о состоянии</param>
        private void SetState(State newState, string message = "")
        {
            // The message is replaced every time, so the empty default clears an old error text
            // and GetDeviceInfo falls back to the resource text.
            state = newState;
            statusMessage = message;
        }
        #endregion

        /// <param name="deviceId">Уникальный идентификатор устройства.</param>
        /// <param name="settings">Настройки устройства.</param>
        public MStarAfp(Guid deviceId, CashRegisterSettings settings)
        {
            // The constructor only stores the id and wraps the settings; no connection is made
            // until Start.
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }
            DeviceId = deviceId;
            Settings = new MStarAfpSettings(settings);
        }

        /// <summary>
        /// Уникальный идентификатор устройства.
        /// </summary>
        public Guid DeviceId { get; }

        #region IDevice Members

        /// <summary>
        /// Человекочитаемое имя устройства.
        /// </summary>
        public string DeviceName
        {
            get { return deviceFriendlyName; }
        }

        /// <summary>
        /// Настройки устройства.
        /// </summary>
        private MStarAfpSettings Settings { get; set; }
        #endregion

        #region Setup Params

        /// <summary>
        /// Конфигурирует налоги.
        /// </summary>
        private void SetupVat()
        {
            // Uses the local clock, so the choice can change between calls. When the year
            // threshold is reached, vat20 and vat120 go into the main list and vat18 and vat118
            // become additional. Otherwise the roles are swapped.
            var is2019OrLater = DateTime.Now.Year >= 2019;

            taxes = new List<FiscalRegisterTaxItem>
            {
                is2019OrLater ? vat20 : vat18,
                vat10,
                is2019OrLater ? vat120 : vat118,
                vat110,
                vat0,
                noVat
            };

            additionalTaxes = new List<FiscalRegisterTaxItem>
            {
                is2019OrLater ? vat18 : vat20,
                is2019OrLater ? vat118 : vat120
            };

            // Cleared and refilled so the settings show only the main list; the additional rates
            // stay internal to GetVatId.
            Settings.FiscalRegisterTaxItems.Clear();
            foreach (var tax in taxes)
            {
                Settings.FiscalRegisterTaxItems.Add(tax);
            }
        }

        /// <summary>
        /// Конфигурирует настройки возможных видов оплаты.
        /// </summary>
        private void SetupPayments()
        {
            // Every one of the sixteen slots gets an entry in paymentTypes, even when unused, so
            // list position and slot index stay equal.
            var paymentTypeCount = 16;

            paymentTypes = new List<Tuple<int, PaymentTypeEnum>>();
            Settings.FiscalRegisterPaymentItems.Clear();
            for (var i = 0; i < paymentTypeCount; ++i)
            {
                // The lambdas below capture this per-iteration copy and not the shared loop
                // counter.
                var i1 = i;
                LogInfo($"SetupPayments GetSetting(table:{AlfaProtocolDriver.SettingsTableEnum.PaymentName}, index:{i1})");
                // A blank name marks the slot as unused; its type setting is then not read at all.
                var name = ExecuteWithHandling(() => driver.GetSetting(AlfaProtocolDriver.SettingsTableEnum.PaymentName, i1).Value);
                if (string.IsNullOrWhiteSpace(name))
                {
                    paymentTypes.Add(new Tuple<int, PaymentTypeEnum>(i, PaymentTypeEnum.None));
                    continue;
                }
                // The register returns the type as text. A slot whose type does not parse is
                // recorded as None and is not offered in the settings.
                if (!Enum.TryParse(ExecuteWithHandling(() => driver.GetSetting(AlfaProtocolDriver.SettingsTableEnum.PaymentType, i1).Value), out PaymentTypeEnum paymentType))
                {
                    paymentTypes.Add(new Tuple<int, PaymentTypeEnum>(i, PaymentTypeEnum.None));
                    continue;
                }
                // The Id is the slot index as an invariant-culture string; GetPaymentId parses
                // PaymentRegisterId back into this index.
                Settings.FiscalRegisterPaymentItems.Add(new FiscalRegisterPaymentType
                {
                    Id = i.ToString(CultureInfo.InvariantCulture),
                    Name = name
                });
                LogInfo($"SetupPayments Set Payment {i}: {name}, payment type: {paymentType}");
                paymentTypes.Add(new Tuple<int, PaymentTypeEnum>(i, paymentType));
            }

            // Example: if slots 2 and 5 are both Card, the default card payment is slot 2; with no
            // Card slot it stays null.
            defaultCardPaymentId = paymentTypes.FirstOrDefault(tuple => tuple.Item2 == PaymentTypeEnum.Card)?.Item1;
            defaultPrepaymentId = paymentTypes.FirstOrDefault(tuple => tuple.Item2 == PaymentTypeEnum.Prepay)?.Item1;
            defaultCreditPaymentId = paymentTypes.FirstOrDefault(tuple => tuple.Item2 == PaymentTypeEnum.Credit)?.Item1;
            defaultConsiderationPaymentId = paymentTypes.FirstOrDefault(tuple => tuple.Item2 == PaymentTypeEnum.Other)?.Item1;
            defaultCashPaymentId = paymentTypes.FirstOrDefault(tuple => tuple.Item2 == PaymentTypeEnum.Cash)?.Item1;
        }

        /// <summary>
        /// Возвращает код типа начисления.
        /// </summary>
        /// <param name="transferType">Тип начисления</param>
        /// <returns></returns>
        private string GetTransferType(ChequeTransferType transferType)
        {
            // Unknown types throw, so callers never receive an empty code.
            if (TransferTypeToCode.ContainsKey(transferType))
            {
                return TransferTypeToCode[transferType];
            }
            LogError($"{AlfaProtocolResources.Error_TransferTypeNotFound} {transferType}");
            throw new DeviceException(AlfaProtocolResources.Error_TransferTypeNotFound);
        }

        /// <summary>
        /// Вызывает метод кассового аппарата для изменения системы налогооблажения
        /// </summary>
        /// <param name="apiTaxation">Code TaxationSystem</param>
        private void SetTaxationSystem(TaxationSystem apiTaxation)
        {
            // Maps the API taxation system onto the driver enum and sends it to the register
            // before each receipt or correction.
            Driver.SetTaxationSystem.TaxationSystemEnum taxationSystem;
            switch (apiTaxation)
            {
                case TaxationSystem.Osno:
                    taxationSystem = Driver.SetTaxationSystem.TaxationSystemEnum.Common;
                    break;
                case TaxationSystem.Usn:
                    taxationSystem = Driver.SetTaxationSystem.TaxationSystemEnum.SimplifiedIncomeOnly;
                    break;
                case TaxationSystem.UsnMinusCosts:
                    taxationSystem = Driver.SetTaxationSystem.TaxationSystemEnum.SimplifiedIncomeMinusExpenses;
                    break;
                case TaxationSystem.Envd:
                    taxationSystem = Driver.SetTaxationSystem.TaxationSystemEnum.SingleTaxOnImputedIncome;
                    break;
                case TaxationSystem.Esnd:
                    taxationSystem = Driver.SetTaxationSystem.TaxationSystemEnum.SingleAgriculturalTax;
                    break;
                case TaxationSystem.Patent:
                    taxationSystem = Driver.SetTaxationSystem.TaxationSystemEnum.Patent;
                    break;
                // Unrecognised values are only logged, and the common system is used instead of
                // failing.
                default:
                    LogError(string.Format(AlfaProtocolResources.Error_TaxationSystemNotFound, apiTaxation));
                    taxationSystem = Driver.SetTaxationSystem.TaxationSystemEnum.Common;
                    break;
            }

            LogInfo($"SetTaxationSystem({taxationSystem})");
            ExecuteWithHandling(() => driver.SetTaxationSystem(taxationSystem));
        }

        /// <summary>
        /// Проверяет и возвращает код НДС, поступивший из настроек УРМ или указанный в транзакции продажи.
        /// </summary>
        /// <param name="sale">Данные об очередной строке чека.</param>
        private int GetVatId(ChequeSale sale)
        {
            // A missing sale percent counts as 0, which matters only when the sale has no TaxId
            // and is taxable.
            return GetVatId(sale.TaxId, sale.Vat ?? 0, sale.IsTaxable);
        }

        /// <summary>
        /// Проверяет и возвращает код НДС, поступивший из настроек УРМ или указанный в транзакции продажи.
        /// </summary>
        /// <param name="taskVatData">Данные о процентной ставке НДС.</param>
        private int GetVatId(CashRegisterVatData taskVatData)
        {
            // Used by DoCorrection with the single VAT entry that has a nonzero taxable sum.
            return GetVatId(taskVatData.TaxId, taskVatData.TaxPercent, taskVatData.IsTaxable);
        }

        /// <summary>
        /// Проверяет и возвращает код ставки НДС согласно данным УРМ.
        /// </summary>
        /// <param name="vatId">код Ставки НДС</param>
        /// <param name="vatPercent">Процентная ставка НДС.</param>
        private int GetVatId(string vatId, decimal vatPercent, bool isTaxable)
        {
            // Without an explicit ID, the code searches taxes and then additionalTaxes for the
            // first item with the same taxable flag and, for taxable sales, the same percent.
            // After the year threshold, taxable at 20 gives vat20 ("0") ahead of vat120, 18 falls
            // through to vat18 ("0"), and 0 gives vat0 ("4").
            if (string.IsNullOrWhiteSpace(vatId))
            {
                var taxItem = taxes.Concat(additionalTaxes)
                    .FirstOrDefault(vatData => vatData.IsTaxable == isTaxable && (!isTaxable || vatData.TaxPercent == vatPercent));
                if (taxItem != null)
                {
                    // The register expects a numeric code, so the item's string TaxId is parsed to
                    // an int.
                    return int.Parse(taxItem.TaxId);
                }
                LogError($"{AlfaProtocolResources.Error_VatNotFound} с процентной ставкой: {vatPercent},taxable:{isTaxable}");
                throw new DeviceException(AlfaProtocolResources.Error_VatNotFound);
            }
            // An explicit ID is used as soon as it parses as an integer; it is not looked up in
            // the tax lists.
            if (int.TryParse(vatId, out var id))
                return id;
            LogError(AlfaProtocolResources.Error_VatNotFound + " со значением: " + vatId);
            throw new DeviceException(AlfaProtocolResources.Error_VatNotFound);
        }

        /// <summary>
        /// Возвращает код оплаты по-умолчанию для заданного способа оплаты безналичными.
        /// </summary>
        /// <param name="payment">Данные об оплате.</param>
        private int GetPaymentId(ChequeCardPayment payment)
        {
            int paymentId;
            // A default non-cash payment uses the lowest Card slot found by SetupPayments.
            // Otherwise PaymentRegisterId must parse as an integer slot index, for example "3"
            // gives 3, and it is not checked against the configured slots.
            if (payment.IsDefaultNonCash)
            {
                if (!defaultCardPaymentId.HasValue)
                {
                    LogError(AlfaProtocolResources.Error_NoCardPaymentTypeFound);
                    throw new DeviceException(AlfaProtocolResources.Error_NoCardPaymentTypeFound);
                }
                paymentId = defaultCardPaymentId.Value;
            }
            else if (!int.TryParse(payment.PaymentRegisterId, out paymentId))
            {
                LogError(AlfaProtocolResources.Error_PaymentIdNotFound + " со значением: " + payment.PaymentRegisterId);
                throw new DeviceException(AlfaProtocolResources.Error_PaymentIdNotFound);
            }
            return paymentId;
        }

        /// <summary>
        /// Возвращает уровень распознания для QrCode принтера
        /// </summary>
        /// <param name="correction">String level</param>
        private static int GetQrCorrectionLevel(string correction)
        {
            // The lookup is case-sensitive, so "High" or an unknown text falls back to
            // DefaultCorrection, which is the same value as "low".
            if (!QrCodeCorrectionToValue.ContainsKey(correction))
                return DefaultCorrection;
            return QrCodeCorrectionToValue[correction];
        }
        /// <summary>
        /// Возвращает размер QrCode для принтера
        /// </summary>
        /// <param name="size">String size</param>
        private static int GetQrSize(string size) => QrCodeSizeToValue.ContainsKey(size) ? QrCodeSizeToValue[size] : DefaultSize;

        /// <summary>
        /// Возвращает версию прошивки кассы
        /// </summary>
        private int GetFirmware() => ExecuteWithHandling(() => driver.GetInfo(RequestInfo.RequestDataEnum.Firmware)).IntValue;

        #endregion

        #region Device Control
        #region Logging

        /// <summary>
        /// Записывает в лог сообщение об ошибке с префиксом Exception
        /// </summary>
        /// <param name="message">Текст сообщения</param>
        private void LogException(string message)
        {
            // All four log helpers prefix the device name and id, so lines from several registers
            // can be told apart.
            PluginContext.Log.ErrorFormat("Device: '{0} ({1})' threw an exception {2}", DeviceName, DeviceId, message);
        }

        /// <summary>
        /// Записывает в лог сообщение об ошибке
        /// </summary>
        /// <param name="message">Текст сообщения</param>
        private void LogError(string message)
        {
            PluginContext.Log.ErrorFormat("Device: '{0} ({1})' {2}", DeviceName, DeviceId, message);
        }

        /// <summary>
        /// Записывает в лог предупреждающее сообщение
        /// </summary>
        /// <param name="message">Текст сообщения</param>
        private void LogWarn(string message)
        {
            PluginContext.Log.WarnFormat("Device: '{0} ({1})' {2}", DeviceName, DeviceId, message);
        }

        /// <summary>
        /// Записывает в лог информационное сообщение
        /// </summary>
        /// <param name="message">Текст сообщения</param>
        private void LogInfo(string message)
        {
            PluginContext.Log.InfoFormat("Device: '{0} ({1})' {2}", DeviceName, DeviceId, message);
        }
        #endregion

        #region Exception handling
        /// <summary>
        /// Выполняет блок команд c контролем исключения и его обработкой
        /// </summary>
        /// <param name="action">Действие</param>
        /// <param name="resetOnError">Сбрасывать состояние устройства в случае ошибки</param>
        /// <param name="throwOnError">Прокидывать исключение наверх (true)</param>
        private void ExecuteWithHandling(Action action, bool resetOnError = false, bool throwOnError = true)
        {
            // Wraps the action in a Func that returns a dummy 0, so both overloads share one error
            // path.
            ExecuteWithHandling<int>(() =>
            {
                action();
                return 0;
            }, resetOnError, throwOnError);
        }

        /// <summary>
        /// Выполняет блок команд c контролем исключения и его обработкой
        /// </summary>
        /// <param name="action">Действие</param>
        /// <param name="resetOnError">Сбрасывать состояние устройства в случае ошибки</param>
        /// <param name="throwOnError">Прокидывать исключение наверх (true)</param>
        private T ExecuteWithHandling<T>(Func<T> action, bool resetOnError = false, bool throwOnError = true)
        {
            // Returns the action's result on success. On failure it logs the full exception and,
            // when throwOnError is true, throws a DeviceException. Otherwise it returns
            // default(T).
            try
            {
                return action();
            }
            catch (DeviceException deviceEx)
            {
                // An existing DeviceException is rethrown as a new DeviceException carrying only
                // its message; this branch never calls ResetDeviceState, even with resetOnError
                // set.
                LogException(deviceEx.ToString());
                if (throwOnError)
                {
                    throw new DeviceException(deviceEx.Message);
                }
            }
            catch (Exception e)
            {
                LogException(e.ToString());
                var messageBuilder = new StringBuilder();
                // Joins the messages of the exception and each inner exception, one per line. An
                // outer "A" with inner "B" becomes "A", newline, "B" after the trailing newline is
                // trimmed.
                for (var innerException = e; innerException != null; innerException = innerException.InnerException)
                {
                    messageBuilder.AppendLine(string.IsNullOrEmpty(innerException.Message) ? string.Empty : innerException.Message);
                }

                // A reset after a non-device failure closes or cancels the half-built document, so
                // the next operation can open a new one.
                if (resetOnError)
                {
                    ResetDeviceState();
                }

                if (throwOnError)
                {
                    throw new DeviceException(messageBuilder.ToString().TrimEnd('\r', '\n'));
                }
            }
            // Reached only when throwOnError is false and the action failed, giving null for
            // references and 0 for numbers.
            return default(T);
        }

        /// <summary>
        /// Вызываем функции для приведения кассы к нулевому состоянию, 
        /// что б другими функциями можно было запустить ту или иную печать.
        /// </summary>
        private void ResetDeviceState()
        {
            // Reads the state flags and acts only when a document is still open, so calling it
            // before each operation is harmless on an idle register.
            LogInfo("ResetDeviceState");
            var flagsResult = ExecuteWithHandling(driver.GetStateFlags);
            if (flagsResult.DocumentState != RequestFlagsStateResult.DocumentStateEnum.DocumentClosed)
            {
                // An open service document is closed normally, which finishes its printing, and is
                // not cancelled.
                if (flagsResult.DocumentType == AlfaProtocolPacket.DocumentTypeEnum.ServiceDocument)
                {
                    ExecuteWithHandling(driver.CloseDocument);
                }
                else if (flagsResult.DocumentType != AlfaProtocolPacket.DocumentTypeEnum.Default)
                {
                    // Any other open document type except Default is cancelled, which discards its
                    // items and payments; a Default type is left as it is.
                    ExecuteWithHandling(driver.CancelDocument);
                }
            }
        }

        /// <summary>
        /// Выводит на печать текст.
        /// </summary>
        /// <param name="text">Текст.</param>
        private void PrintNonfiscalReceipt(string text)
        {
            LogInfo("Print Nonfiscal Receipt start:" + Environment.NewLine + text);
            // The reset must come first, because the register cannot open the service document
            // while another document is open.
            ResetDeviceState();
            LogInfo($"PrintText OpenDocunemt(documentType:{AlfaProtocolPacket.DocumentTypeEnum.ServiceDocument},section:{0},cashier: )");
            ExecuteWithHandling(() => driver.OpenDocument(AlfaProtocolPacket.DocumentTypeEnum.ServiceDocument, 0, ""));

            // Only a trailing page-cut tag is removed, because cutting is not supported. Tags
            // elsewhere in the text reach PrintTextLines, which logs a warning for them.
            if (text.EndsWith("<pagecut/>"))
            {
                text = text.Substring(0, text.LastIndexOf("<pagecut/>", StringComparison.CurrentCulture));
            }
            // Printed inside the open service document, so each line becomes part of that
            // document.
            PrintTextLines(text);

            ExecuteWithHandling(driver.CloseDocument);
            LogInfo("Print Nonfiscal Receipt OK");
        }

        /// <summary>
        /// Выводит текст на печать с обработкой спец-тегов
        /// </summary>
        /// <param name="text">Текст</param>
        private void PrintTextLines(string text)
        {
            LogInfo("Text Print start:" + Environment.NewLine + text);
            // Splitting on both CR and LF turns every CRLF into an empty entry between two lines;
            // the empty entries are skipped below.
            var lines = text.Split('\n', '\r');
            // Kept across lines: any tagged line not handled by a special case resets it, and
            // later plain lines reuse it. After "<f2>x</f2>", untagged lines print in Font2 until
            // another such tagged line.
            var attributeFlags = Driver.PrintText.AttributeFlags.Default;
            foreach (var line in lines)
            {
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }
                // Only a warning is logged; the line then goes through the normal matching and is
                // printed as plain text, since it does not start with a tag.
                if (line == Papercut)
                {
                    LogWarn(AlfaProtocolResources.Warn_CutNotSupported);
                }


                var attributes = new Dictionary<string, string>(3);
                // Matches a line that starts with a tag with up to three name="value" attributes
                // made of word characters, an optional self-closing slash, the text, and an
                // optional matching closing tag. For example, "<qrcode size=\"large\"
                // correction=\"high\">abc</qrcode>" gives tag qrcode, two attributes and text abc.
                var regex = new Regex(@"^<(?<tag>\w+)(?:\s*(?<attribute1>\w+)=""(?<attributeValue1>\w*)"")?(?:\s*(?<attribute2>\w+)=""(?<attributeValue2>\w*)"")?(?:\s*(?<attribute3>\w+)=""(?<attributeValue3>\w*)"")?\s*/?>(?<line>.*?)(?:</\k<tag>>)?$");
                var match = regex.Match(line);
                if (match.Success)
                {
                    // Attributes are kept by name in a dictionary, so their order on the line does
                    // not matter for the size and correction lookups.
                    if (match.Groups["attribute1"].Success)
                    {
                        attributes.Add(match.Groups["attribute1"].Value, match.Groups["attributeValue1"].Value);
                    }
                    if (match.Groups["attribute2"].Success)
                    {
                        attributes.Add(match.Groups["attribute2"].Value, match.Groups["attributeValue2"].Value);
                    }
                    if (match.Groups["attribute3"].Success)
                    {
                        attributes.Add(match.Groups["attribute3"].Value, match.Groups["attributeValue3"].Value);
                    }
                    var lineText = match.Groups["line"].Value;
                    // Lowercased, so "<QRCODE>" and "<qrcode>" are handled the same; attribute
                    // names and values keep their case.
                    var tag = match.Groups["tag"].Value.ToLower();
                    switch (tag)
                    {
                        case "pagecut":
                            LogWarn(AlfaProtocolResources.Warn_CutNotSupported);
                            break;

                        case "logo":
                            LogWarn(AlfaProtocolResources.Warn_PrintLogoNotImplemented);
                            break;

                        case "barcode":
                            // Barcode type, position and dimensions are fixed here; only the text
                            // after the tag is sent.
                            ExecuteWithHandling(() => driver.PrintBarcode(PrintBarcode.PrintModeEnum.PrintBottom, 2, 100, PrintBarcode.BarcodeTypeEnum.EJAN13, lineText));
                            break;

                        case "qrcode":
                            // With the earlier example, size large gives 6 and correction high
                            // gives 2. Missing or unknown attributes use 5 and 0.
                            var qrSize = attributes.ContainsKey("size") ? GetQrSize(attributes["size"]) : DefaultSize;
                            var qrCorrection = attributes.ContainsKey("correction") ? GetQrCorrectionLevel(attributes["correction"]) : DefaultCorrection;
                            ExecuteWithHandling(() => driver.PrintQrCode(qrSize, qrCorrection, lineText));
                            break;

                        default:
                            // f1 and f2 select the two alternate fonts, and every other unhandled
                            // tag, such as a bold tag, prints its text in the default font.
                            attributeFlags = tag.Equals("f1", StringComparison.InvariantCulture) ? Driver.PrintText.AttributeFlags.Font1 : tag.Equals("f2", StringComparison.InvariantCulture) ? Driver.PrintText.AttributeFlags.Font2 : Driver.PrintText.AttributeFlags.Default;
                            // A local copy is captured so the lambda gets the flags as they are
                            // for this line.
                            var flags = attributeFlags;
                            ExecuteWithHandling(() => driver.PrintText(lineText, flags));
                            break;
                    }
                }
                else
                {
                    // An untagged line is printed whole, in the font chosen by the last tagged
                    // line.
                    var flags = attributeFlags;
                    ExecuteWithHandling(() => driver.PrintText(line, flags));
                }
            }
        }

        /// <summary>
        /// Устанавливает ИНН кассира.
        /// При отсутствии ИНН или несоответсвии формату значение очищается.
        /// </summary>
        /// <param name="cashierTaxpayerId">ИНН кассира</param>
        private void SetCashierTin(string cashierTaxpayerId)
        {
            LogInfo("SetCashierTin:" + cashierTaxpayerId);
            // A non-blank TIN of up to 12 characters is padded with leading zeros, so "1234567890"
            // is written as "001234567890". Blank or longer values clear the stored TIN.
            if (!string.IsNullOrWhiteSpace(cashierTaxpayerId) && cashierTaxpayerId.Length <= 12)
            {
                // Errors are logged but not thrown, so a TIN the register rejects does not stop
                // the report or session operation that follows.
                ExecuteWithHandling(() => driver.WriteSetting(AlfaProtocolDriver.SettingsTableEnum.CashierTin, cashierTaxpayerId.PadLeft(12, '0'), 0), resetOnError: false, throwOnError: false);
            }
            else
            {
                LogWarn(string.Format(AlfaProtocolResources.Warn_WrongCashierTinLength, cashierTaxpayerId));
                ExecuteWithHandling(() => driver.WriteSetting(AlfaProtocolDriver.SettingsTableEnum.CashierTin, "", 0), resetOnError: false, throwOnError: false);
            }
        }

        /// <summary>
        /// Добавляет в чек, открытую ранее, оплату
        /// при наличии в чеке дополнительного платежа, добавляет платеж через метод AddExternalPayment
        /// </summary>
        /// <param name="paymentId">Код оплаты</param>
        /// <param name="sum">Сумма согласно оплате</param>
        /// <param name="additionalText">Дополнительный текст</param>
        /// <param name="chequeTask">Информация о чеке</param>
        private void AddPayment(int paymentId, decimal sum, string additionalText, ChequeTask chequeTask)
        {
            // With a nonzero rounding amount every payment goes through the external-payment
            // command and carries the cheque's ResultSum. Otherwise the plain payment command is
            // used. In both cases a failure resets the register, cancelling the open receipt.
            if (chequeTask.RoundSum > 0m)
            {
                LogInfo($"DoCheque AddExternalPayment(paymentId:{paymentId}, sum:{sum}, comment{additionalText}:, extSum:{chequeTask.ResultSum})");
                ExecuteWithHandling(() => driver.AddExternalPayment(paymentId, sum, additionalText, chequeTask.ResultSum), resetOnError: true);
            }
            else
            {
                LogInfo($"DoCheque AddPayment(paymentId:{paymentId}, sum:{sum}, comment:{additionalText})");
                ExecuteWithHandling(() => driver.AddPayment(paymentId, sum, additionalText), resetOnError: true);
            }
        }
        #endregion

        #region State |  Адаптер жив и работает?

        /// <summary>
        /// Возвращает информацию о состоянии адаптера.
        /// </summary>
        public DeviceInfo GetDeviceInfo()
        {
            // A comment is produced only for Stopped and Started; Starting and Processing return
            // an empty comment.
            var comment = "";
            switch (state)
            {
                case State.Stopped:
                    comment = !string.IsNullOrWhiteSpace(statusMessage) ? statusMessage : AlfaProtocolResources.Info_DeviceStoppedState;
                    break;
                case State.Started:
                    comment = !string.IsNullOrWhiteSpace(statusMessage) ? statusMessage : AlfaProtocolResources.Info_DeviceStartedState;
                    break;
            }

            // Rebuilds the tax lists on each call so the returned settings list matches the
            // current year, even before Start.
            SetupVat();

            return new DeviceInfo
            {
                State = state,
                Comment = comment,
                Settings = Settings.CashRegisterSettings,
            };
        }
        #endregion

        #region Start | Stop | Lifetime  | Вкл / Выкл адаптера.
        /// <summary>
        /// Стартует адаптер
        /// </summary>
        public void Start()
        {
            LogInfo("Start");
            SetState(State.Starting);
            // A driver left from an earlier start is stopped first, so the serial port can be
            // reopened by the new driver.
            if (driver != null && driver.Connected())
            {
                driver.Stop();
            }
            try
            {
                // The port name is "COM" plus the configured number, and the baud rate is the
                // first value marked as default. With none marked, First throws, which the catch
                // below turns into the Stopped state.
                driver = new AlfaProtocolDriver($"COM{Settings.ComPortNumber.Value}", Int32.Parse((from value in Settings.BaudRate.Values where value.IsDefault select value.Name).First()), Settings.AccessKey.Value, Settings.DebugMode.Value);
                // The connection must succeed before the reads below, because the payment names
                // and types and the firmware version come from the register.
                ExecuteWithHandling(() => driver.Start());
                LogInfo("Reading Vat and Payment table");
                SetupVat();
                SetupPayments();
                // Needed by DoCheque for the rounding check; it stays at its previous value if
                // Start fails before this point.
                firmwareVersion = GetFirmware();
                LogInfo($"Firmware version:{firmwareVersion}");
                LogInfo("Start OK");
                SetState(State.Started);
            }
            catch (Exception e)
            {
                // Any failure leaves the adapter Stopped with the exception message as its status
                // text, then the exception is rethrown to the caller.
                LogException(e.ToString());
                SetState(State.Stopped, e.Message);
                throw;
            }
        }
        /// <summary>
        /// Выключает адаптер.
        /// </summary>
        public void Stop()
        {
            LogInfo("Stop");
            // The adapter is marked Processing while the driver stops, then Stopped, which clears
            // any earlier status message.
            SetState(State.Processing);
            // Start may never have created a driver, or RemoveDevice dropped it.
            driver?.Stop();
            SetState(State.Stopped);
            LogInfo("Stop OK");
        }
        #endregion

        #region Setup
        /// <summary>
        /// Перезапускает адаптер с новыми параметрами.
        /// </summary>
        /// <param name="newSettings">Новые настройки.</param>
        public void Setup(DeviceSettings newSettings)
        {
            if (newSettings == null)
            {
                throw new ArgumentNullException("newSettings");
            }

            LogInfo("Setup");
            // Captured before Stop, because Stop disconnects the driver and Connected would then
            // report false.
            var oldConnect = driver != null && driver.Connected();
            Stop();
            // The new settings take effect only on the next Start; they are not sent to the
            // register here.
            Settings = new MStarAfpSettings((CashRegisterSettings)newSettings);
            // Restarts only when autorun is on and the register was connected before; otherwise
            // the adapter stays stopped.
            if (newSettings.Autorun && oldConnect)
                Start(); // перезапускаем устройство, если оно было запущено
            LogInfo("Setup OK");
        }
        #endregion
        #endregion

        #region RemoveDevice | Remove Device
        /// <summary>
        /// Удаляет устройство.
        /// </summary>
        public void RemoveDevice()
        {
            // After this the driver is null, so Stop still works, but operations that use the
            // driver need a new Start.
            if (driver != null && driver.Connected())
            {
                driver.Stop();
            }
            driver = null;
            LogInfo("Remove Device");
        }
        #endregion

        #region DoCheque  CheckPrinting
        /// <summary>
        /// Печатает фискальный чек.
        /// </summary>
        /// <param name="chequeTask">Данные о печатаемом чеке.</param>
        /// <param name="viewManager"></param>
        /// <returns>Информация о состоянии ккм после печати чека.</returns>
        public CashRegisterResult DoCheque(ChequeTask chequeTask, IViewManager viewManager)
        {
            if (chequeTask == null)
            {
                throw new ArgumentNullException("chequeTask");
            }

            LogInfo("Do Cheque");

            // Resolves every VAT code and card payment slot before the register is touched, so bad
            // data throws before a document is opened and nothing has to be cancelled.
            foreach (var sale in chequeTask.Sales)
            {
                GetVatId(sale);
            }
            foreach (var nonCashPayment in chequeTask.CardPayments)
            {
                GetPaymentId(nonCashPayment);
            }

            // Clears any leftover document, then sets the taxation system, which is sent before
            // the receipt document is opened.
            ResetDeviceState();
            SetTaxationSystem(chequeTask.TaxationSystem);

            // Checked after the reset and the taxation call but before opening the receipt, so no
            // receipt is left open when it throws.
            if (chequeTask.IsCancellation)
            {
                LogError(AlfaProtocolResources.Error_CancellationNotSupported);
                throw new DeviceException(AlfaProtocolResources.Error_CancellationNotSupported);
            }

            // A refund opens a sale-return document; every other task opens a sale document, and
            // the items and payments are added the same way.
            var operationType = chequeTask.IsRefund
                ? AlfaProtocolPacket.DocumentTypeEnum.SaleReturn
                : AlfaProtocolPacket.DocumentTypeEnum.Sale;

            // Any nonzero discount, positive or negative, is refused; a null discount counts as
            // zero.
            if ((chequeTask.DiscountSum ?? 0m) != 0.0m)
            {
                LogError(AlfaProtocolResources.Error_DiscountNotSupported);
                throw new DeviceException(AlfaProtocolResources.Error_DiscountNotSupported);
            }
            // A rounding amount needs firmware 4420 or later, the firmware version read during
            // Start.
            if (chequeTask.RoundSum > 0m && firmwareVersion < 4420)
            {
                LogError(AlfaProtocolResources.Error_RoundingNotSupported);
                throw new DeviceException(AlfaProtocolResources.Error_RoundingNotSupported);
            }
            // The rounding amount must stay below 1, so 0.99 is accepted and 1.00 is refused.
            if (chequeTask.RoundSum >= 1m)
            {
                LogError(AlfaProtocolResources.Error_RoundingSumExceedsLimit);
                throw new DeviceException(AlfaProtocolResources.Error_RoundingSumExceedsLimit);
            }

            // A blank cashier name is sent as an empty string.
            var cashier = !string.IsNullOrWhiteSpace(chequeTask.CashierName) ? chequeTask.CashierName : "";
            LogInfo($"DoCheque OpenDocunemt(documentType:{operationType},section:{0},cashier:{cashier})");
            ExecuteWithHandling(() => driver.OpenDocument(operationType, 0, cashier));

            // Email wins over phone number when both are present; only one customer address is
            // sent.
            if (!string.IsNullOrWhiteSpace(chequeTask.OfdEmail) || !string.IsNullOrWhiteSpace(chequeTask.OfdPhoneNumber))
            {
                var customerAddress = !string.IsNullOrWhiteSpace(chequeTask.OfdEmail) ? chequeTask.OfdEmail : chequeTask.OfdPhoneNumber;
                LogInfo("DoCheque SetCustomerAddress(" + customerAddress + ")");
                ExecuteWithHandling(() => driver.SetCustomerAddress(customerAddress));
            }

            if (!string.IsNullOrWhiteSpace(chequeTask.SettlementAddress))
            {
                LogInfo("DoCheque SettlementAddress(" + chequeTask.SettlementAddress + ")");
                // Settlement address and place are written with errors suppressed, so a rejected
                // value does not abort the receipt.
                ExecuteWithHandling(() => driver.WriteSetting(AlfaProtocolDriver.SettingsTableEnum.SettlementAddress, chequeTask.SettlementAddress, 0), throwOnError: false);
            }

            if (!string.IsNullOrWhiteSpace(chequeTask.SettlementPlace))
            {
                LogInfo("DoCheque SettlementPlace(" + chequeTask.SettlementPlace + ")");
                ExecuteWithHandling(() => driver.WriteSetting(AlfaProtocolDriver.SettingsTableEnum.SettlementPlace, chequeTask.SettlementPlace, 0), throwOnError: false);
            }

            if (!string.IsNullOrWhiteSpace(chequeTask.CustomerName))
            {
                LogInfo("DoCheque SetAttribute(CustomerName," + chequeTask.CustomerName + ")");
                ExecuteWithHandling(() => driver.SetAttribute(SetReceiptAttribute.TagNumberEnum.Customer, chequeTask.CustomerName));
            }
            if (!string.IsNullOrWhiteSpace(chequeTask.CustomerTin))
            {
                LogInfo("DoCheque SetAttribute(CustomerTin," + chequeTask.CustomerTin + ")");
                ExecuteWithHandling(() => driver.SetAttribute(SetReceiptAttribute.TagNumberEnum.CustomerTin, chequeTask.CustomerTin));
            }

            if (!string.IsNullOrWhiteSpace(chequeTask.TextBeforeCheque))
            {
                PrintTextLines(chequeTask.TextBeforeCheque);
            }

            // Without a localized table line, the line is built from the table and order numbers,
            // for example "Стол: 5 Заказ: 12".
            PrintTextLines(string.IsNullOrWhiteSpace(chequeTask.TableNumberLocalized) ? $"Стол: {chequeTask.TableNumber} Заказ: {chequeTask.OrderNumber}" : chequeTask.TableNumberLocalized);

            foreach (var sale in chequeTask.Sales)
            {
                // Resolved again for each item; the earlier loop only checked that every code can
                // be resolved.
                var vatId = GetVatId(sale);

                var itemCategory = sale.ItemCategory;
                if (!string.IsNullOrWhiteSpace(itemCategory))
                {
                    LogInfo("DoCheque SetAttribute(ItemCategory," + itemCategory + ")");
                    ExecuteWithHandling(() => driver.SetAttribute(SetReceiptAttribute.TagNumberEnum.ItemCategory, itemCategory));
                }
                else
                {
                    LogWarn($"DoCheque ItemCategory is empty {sale.ItemCategory}");
                }

                // GetTransferType throws for unmapped types, so an unknown transfer type stops the
                // receipt before the item is added.
                var transferType = GetTransferType(sale.TransferType);
                if (!string.IsNullOrWhiteSpace(transferType))
                {
                    LogInfo("DoCheque SetAttribute(TransferType," + transferType + ")");
                    ExecuteWithHandling(() => driver.SetAttribute(SetReceiptAttribute.TagNumberEnum.TransferType, transferType));
                }
                else
                {
                    LogWarn($"DoCheque TransferType is empty {sale.TransferType}");
                }

                // The contractor phone is written only when present and is not cleared afterwards,
                // so it stays in that setting for later receipts.
                if (!string.IsNullOrWhiteSpace(sale.Contractor?.PhoneNumber))
                {
                    LogInfo("DoCheque WriteSetting(TransferType," + sale.Contractor.PhoneNumber + ")");
                    ExecuteWithHandling(() => driver.WriteSetting(AlfaProtocolDriver.SettingsTableEnum.DealerPhone, sale.Contractor.PhoneNumber, 0));
                }

                LogInfo($"DoCheque AddItem(name:{sale.Name},quantity:{sale.Amount ?? 0m},price:{sale.Price ?? 0m},taxId:{vatId},section:{sale.Section})");
                // Price is rounded to 2 decimals and quantity to 3, with midpoints rounded away
                // from zero, which is the precision the register is given.
                var price = decimal.Round(sale.Price ?? 0m, 2, MidpointRounding.AwayFromZero);
                var quantity = decimal.Round(sale.Amount ?? 0m, 3, MidpointRounding.AwayFromZero);
                // When price times quantity does not round to the sale sum, the price is
                // recomputed from sum divided by amount. Example: price 9.999 becomes 10.00, times
                // 3 gives 30.00 against a sum of 29.97. Then 29.97/3 = 9.99, and 9.99 times 3
                // matches, so 9.99 is used.
                if (decimal.Round(price * quantity, 2, MidpointRounding.AwayFromZero) != sale.Sum)
                {
                    LogInfo("DoCheque AddItem Calculate Real Price");
                    var doubleCalculatedPrice = decimal.Round((sale.Sum ?? 0m) / (sale.Amount ?? 0m), 2, MidpointRounding.AwayFromZero);
                    var calculatedSum = decimal.Round(doubleCalculatedPrice * quantity, 2, MidpointRounding.AwayFromZero);
                    if (calculatedSum == sale.Sum)
                    {
                        price = doubleCalculatedPrice;
                    }
                    else
                    {
                        // If the recomputed price still misses, the item is sent as quantity 1 at
                        // the whole sum. Example: sum 100.00 for 3 at 33.33 gives 99.99 twice, so
                        // it is sent as 1 times 100.00.
                        quantity = 1;
                        price = decimal.Round(sale.Sum ?? 0m, 2, MidpointRounding.AwayFromZero);
                    }
                    LogInfo($"DoCheque AddItem Calculated Price:{doubleCalculatedPrice}, Quantity:{quantity}");
                }
                // A failed item resets the register, which cancels the whole open receipt.
                ExecuteWithHandling(() => driver.AddItem(sale.Name, quantity, price, vatId, "", "", sale.Section), resetOnError: true);

                if (!string.IsNullOrWhiteSpace(sale.Comment))
                {
                    PrintTextLines(sale.Comment);
                }
            }

            // Totals the card, prepayment, credit and consideration payments, so the cash step can
            // tell whether any payment was added.
            decimal paymentsSum = 0.0m;
            foreach (var payment in chequeTask.CardPayments)
            {
                var paymentId = GetPaymentId(payment);
                LogInfo($"DoCheque AddPayment(type:cardPayment, paymentId:{paymentId}, sum:{payment.Sum}, comment{payment.Comment})");
                AddPayment(paymentId, payment.Sum, payment.Comment, chequeTask);
                paymentsSum += payment.Sum;
            }

            // Prepayment, credit and consideration each use the lowest slot of their type and need
            // one to exist; the check happens while the receipt is already open.
            if (chequeTask.PrepaymentSum > 0.0m)
            {
                if (!defaultPrepaymentId.HasValue)
                {
                    LogError(AlfaProtocolResources.Error_NoPrepaymentTypeFound);
                    throw new DeviceException(AlfaProtocolResources.Error_NoPrepaymentTypeFound);
                }
                var paymentId = defaultPrepaymentId.Value;
                LogInfo($"DoCheque AddPayment(type:prepayment, paymentId:{paymentId}, sum:{chequeTask.PrepaymentSum}, comment:)");
                AddPayment(paymentId, chequeTask.PrepaymentSum, "", chequeTask);
                paymentsSum += chequeTask.PrepaymentSum;
            }

            if (chequeTask.CreditSum > 0.0m)
            {
                if (!defaultCreditPaymentId.HasValue)
                {
                    LogError(AlfaProtocolResources.Error_NoCreditTypeFound);
                    throw new DeviceException(AlfaProtocolResources.Error_NoCreditTypeFound);
                }
                var paymentId = defaultCreditPaymentId.Value;
                LogInfo($"DoCheque AddPayment(type:credit, paymentId:{paymentId}, sum:{chequeTask.CreditSum}, comment:)");
                AddPayment(paymentId, chequeTask.CreditSum, "", chequeTask);
                paymentsSum += chequeTask.CreditSum;
            }

            if (chequeTask.ConsiderationSum > 0.0m)
            {
                if (!defaultConsiderationPaymentId.HasValue)
                {
                    LogError(AlfaProtocolResources.Error_NoConsiderationTypeFound);
                    throw new DeviceException(AlfaProtocolResources.Error_NoConsiderationTypeFound);
                }
                var paymentId = defaultConsiderationPaymentId.Value;
                LogInfo($"DoCheque AddPayment(type:consideration, paymentId:{paymentId}, sum:{chequeTask.ConsiderationSum}, comment:)");
                AddPayment(paymentId, chequeTask.ConsiderationSum, "", chequeTask);
                paymentsSum += chequeTask.ConsiderationSum;
            }

            // Cash is added when there is a cash amount or when no other payment was added, so
            // every receipt gets at least one payment. The latter case can send a cash payment of
            // 0.
            if (chequeTask.CashPayment > 0.0m || paymentsSum == 0.0m)
            {
                if (!defaultCashPaymentId.HasValue)
                {
                    LogError(AlfaProtocolResources.Error_NoCashPaymentTypeFound);
                    throw new DeviceException(AlfaProtocolResources.Error_NoCashPaymentTypeFound);
                }
                var paymentId = defaultCashPaymentId.Value;
                AddPayment(paymentId, chequeTask.CashPayment, "", chequeTask);
            }

            if (!string.IsNullOrWhiteSpace(chequeTask.TextAfterCheque))
            {
                PrintTextLines(chequeTask.TextAfterCheque);
            }

            LogInfo("DoCheque CloseDocument");
            // A failed close also resets the register, cancelling the receipt.
            ExecuteWithHandling(driver.CloseDocument, resetOnError: true);
            LogInfo("Do Cheque OK");

            // Reads the counters after closing, so the result includes this receipt.
            return GetCashRegisterData();
        }

        /// <summary>
        /// Возвращает данных о состоянии сменного итога кассы.
        /// </summary>
        public CashRegisterResult GetCashRegisterData()
        {
            LogInfo("GetCashRegisterData");

            // Each query result type exposes typed accessors; the reply is read through the one
            // matching the requested item.
            var cashInDraw = ExecuteWithHandling(() => driver.GetInfo(RequestInfo.RequestDataEnum.CashInDrawer)).DecimalValue;

            // Each totals query returns one sum per payment position; positions 3, 4 and 5
            // (counting from 1) are left out before summing.
            var sessionIncome = ExecuteWithHandling(() => driver.GetSessionTotals(RequestSessionTotals.RequestDataEnum.TotalSumsByPayment)).DecimalValues.Where((arg1, i) => i + 1 != 4 && i + 1 != 3 && i + 1 != 5).Sum();
            var sessionReturnIncome = ExecuteWithHandling(() => driver.GetSessionTotals(RequestSessionTotals.RequestDataEnum.TotalReturnSumsByPayment)).DecimalValues.Where((arg1, i) => i + 1 != 4 && i + 1 != 3 && i + 1 != 5).Sum();

            var sessionOutgo = ExecuteWithHandling(() => driver.GetSessionTotals(RequestSessionTotals.RequestDataEnum.OutgoTotalSumsByPayment)).DecimalValues.Where((arg1, i) => i + 1 != 4 && i + 1 != 3 && i + 1 != 5).Sum();
            var sessionReturnOutgo = ExecuteWithHandling(() => driver.GetSessionTotals(RequestSessionTotals.RequestDataEnum.OutgoReturnTotalSumsByPayment)).DecimalValues.Where((arg1, i) => i + 1 != 4 && i + 1 != 3 && i + 1 != 5).Sum();
            // Net session income is income minus returned income minus outgo plus returned outgo.
            // For example, 1000 - 100 - 50 + 10 = 860.
            var sesionTotalIncome = sessionIncome - sessionReturnIncome - sessionOutgo + sessionReturnOutgo;

            // Session number, receipt number, document number and date are separate queries, all
            // made with errors rethrown.
            var sessionNum = ExecuteWithHandling(driver.GetSessionNumber);

            // Заводской номер ККМ
            var serialNumber = ExecuteWithHandling(() => driver.GetInfo(RequestInfo.RequestDataEnum.SerialNumber)).StringValue;

            var receiptNumber = ExecuteWithHandling(driver.GetNextReceiptNumber);
            var documentNumber = ExecuteWithHandling(() => driver.GetInfo(RequestInfo.RequestDataEnum.NextDocumentNumber)).IntValue;
            // The register clock is formatted as "yyyy-MM-dd HH:mm:ss" for the result.
            var dateTime = ExecuteWithHandling(driver.GetDateTime).ToString("yyyy-MM-dd HH:mm:ss");

            LogInfo($"GetCashRegisterData cashInDrawer:{cashInDraw}, sessionIncome:{sessionIncome}, sessionReturnIncome:{sessionReturnIncome}, sessionOutgo:{sessionOutgo}, " +
                $"sessionReturnOutgo:{sessionReturnOutgo}, sesionTotalIncome:{sesionTotalIncome}, sessionNum:{sessionNum}, serialNumber:{serialNumber}, " +
                $"receiptNumber:{receiptNumber}, documentNumber:{documentNumber}, dateTime:{dateTime}");

            LogInfo("GetCashRegisterData OK");

            return new CashRegisterResult(
                cashInDraw,
                sesionTotalIncome,
                sessionNum,
                serialNumber,
                receiptNumber,
                documentNumber,
                null,
                dateTime);
        }

        #endregion

        #region DoZReport | Порядок печати Z-отчета.

        /// <summary>
        /// Печатает Z-отчет.
        /// </summary>
        /// <param name="cashierName">Имя кассира.</param>
        /// <param name="cashierTaxpayerId">ИНН кассира.</param>
        /// <param name="printEklzReport">Необходимость печати отчета ЭКЛЗ</param>
        /// <param name="viewManager">Менеджер представлений</param>
        public CashRegisterResult DoZReport(string cashierName, string cashierTaxpayerId, bool printEklzReport, IViewManager viewManager)
        {
            LogInfo("Print Z-report");

            // Any open document is closed or cancelled first, because the session cannot be closed
            // while a document is open.
            ResetDeviceState();

            var sessionState = ExecuteWithHandling(driver.GetStateFlags);
            // A closed session only produces a warning; the counters are still read and returned.
            if ((sessionState.State & RequestFlagsStateResult.StateFlags.SessionIsOpen) == 0)
            {
                LogWarn(AlfaProtocolResources.Warn_SessionAlreadyIsClosed);
            }
            else
            {
                // The TIN is written before closing, so the report carries the current cashier's
                // TIN or an empty one.
                SetCashierTin(cashierTaxpayerId);
                ExecuteWithHandling(() => driver.CloseSession(cashierName));

                LogInfo("Z-report printed OK");
            }

            // Returned whether or not a session was closed.
            return GetCashRegisterData();
        }

        #endregion

        #region GetCashRegisterStatus | Запрос статуса кассового аппарата

        /// <summary>
        /// Запрашивает статус кассы.
        /// </summary>
        /// <param name="statusFields">запрашиваемые статусы.</param>
        /// <returns>Статус кассы в соответсвии с запрошенными элементами.</returns>
        public CashRegisterStatus GetCashRegisterStatus(IReadOnlyCollection<CashRegisterStatusField> statusFields)
        {
            LogInfo("GetCashRegisterStatus");

            var result = new CashRegisterStatus();

            FnExchangeStatus fnExchangeStatus = null;

            foreach (var field in statusFields)
            {
                switch (field)
                {
                    // Status 2 means open for more than 24 hours, 0 means closed and 1 means open;
                    // the over-24-hours flag is checked first.
                    case CashRegisterStatusField.SessionStatus:
                        var sessionState = ExecuteWithHandling(driver.GetStateFlags);
                        // The over-24-hours flag wins even if the open flag is clear.
                        var sessionStatus =
                            (sessionState.State & RequestFlagsStateResult.StateFlags.SessionOver24H) != 0 ? 2 :
                            (sessionState.State & RequestFlagsStateResult.StateFlags.SessionIsOpen) == 0 ? 0 : 1;
                        result.SessionStatus = sessionStatus;
                        LogInfo($"SessionStatus: {result.SessionStatus}");
                        break;
                    case CashRegisterStatusField.FnResponseCode:
                        // The exchange status is requested at most once per call and shared by the
                        // two fields that need it.
                        if (fnExchangeStatus == null)
                        {
                            fnExchangeStatus = ExecuteWithHandling(driver.GetFnExchangeStatus);
                        }
                        // The status enum value is returned as its integer code.
                        result.FnResponseCode = (int)fnExchangeStatus.FnStatus;
                        LogInfo($"FnResponseCode: {result.FnResponseCode}");
                        break;
                    case CashRegisterStatusField.OfdBufferedDocuments:
                        if (fnExchangeStatus == null)
                        {
                            fnExchangeStatus = ExecuteWithHandling(driver.GetFnExchangeStatus);
                        }
                        result.OfdBufferedDocuments = fnExchangeStatus.MessagesToOfdCount;
                        LogInfo($"OfdBufferedDocuments: {result.OfdBufferedDocuments}");
                        break;
                    case CashRegisterStatusField.OfdKkmRegistrationNumber:
                        result.OfdKkmRegistrationNumber = ExecuteWithHandling(() => driver.GetInfo(RequestInfo.RequestDataEnum.RegistrationNumber)).StringValue;
                        LogInfo($"OfdKkmRegistrationNumber: {result.OfdKkmRegistrationNumber}");
                        break;
                    case CashRegisterStatusField.OfdTaxpayerIdNumber:
                        result.OfdTaxpayerIdNumber = ExecuteWithHandling(() => driver.GetInfo(RequestInfo.RequestDataEnum.Inn)).StringValue;
                        LogInfo($"OfdTaxpayerIdNumber: {result.OfdTaxpayerIdNumber}");
                        break;
                }
            }
            return result;
        }

        #endregion

        #region DoXReport | Печать X-отчета.

        /// <summary>
        /// Печатает X-отчет.
        /// </summary>
        /// <param name="cashierName">Имя кассира.</param>
        /// <param name="cashierTaxpayerId">ИНН кассира.</param>
        /// <param name="viewManager">Менеджер представлений</param>
        public CashRegisterResult DoXReport(string cashierName, string cashierTaxpayerId, IViewManager viewManager)
        {
            LogInfo("Print X-report");

            // Like the Z-report, it first clears any open document and writes the cashier TIN, but
            // it does not check the session state.
            ResetDeviceState();

            SetCashierTin(cashierTaxpayerId);
            ExecuteWithHandling(() => driver.XReport(cashierName));

            LogInfo("X-report printed OK");

            return GetCashRegisterData();
        }

        /// <summary>
        /// Печатает нефискальный текст.
        /// </summary>
        /// <param name="text"></param>
        public void PrintText(string text)
        {
            // Public entry point for printing text; the work happens in PrintNonfiscalReceipt,
            // which wraps the text in a service document.
            PrintNonfiscalReceipt(text);
        }


        #endregion

        #region DoOpenSession | Открытие смены.

        /// <summary>
        /// Осуществляет открытие смены (при условии что она закрыта).
        /// </summary>
        /// <param name="cashierName">Имя кассира.</param>
        /// <param name="cashierTaxpayerId">ИНН кассира.</param>
        /// <param name="viewManager">Менеджер представлений</param>
        public void DoOpenSession(string cashierName, string cashierTaxpayerId, IViewManager viewManager)
        {
            LogInfo("Do Open Session");

            // The session is opened only when the open flag is clear; an open session, whether
            // over 24 hours or not, only logs a warning.
            ResetDeviceState();
            var sessionState = ExecuteWithHandling(driver.GetStateFlags);
            if ((sessionState.State & RequestFlagsStateResult.StateFlags.SessionIsOpen) == 0)
            {
                SetCashierTin(cashierTaxpayerId);
                ExecuteWithHandling(() => driver.OpenSession(cashierName));

                LogInfo("Session Opened OK");
                // The tax lists are rebuilt after a new session, so a session opened after the
                // year threshold uses the new rates.
                SetupVat();
            }
            else if ((sessionState.State & RequestFlagsStateResult.StateFlags.SessionOver24H) != 0)
            {
                // A session open longer than 24 hours is not closed here; only a warning is
                // logged.
                LogWarn(AlfaProtocolResources.Warn_SessionIsOver24h);
            }
            else
            {
                LogWarn(AlfaProtocolResources.Warn_SessionAlreadyIsOpen);
            }
        }

        #endregion

        #region DoPayIn / DoPayOut | Внесение/выплата.

        /// <summary>
        /// Осуществляет внесение денег.
        /// </summary>
        /// <param name="sum">Cумма внесения.</param>
        /// <param name="cashier">Кассир</param>
        /// <param name="viewManager">Менеджер представлений</param>
        /// <returns>Информация о результате выполнения операции.</returns>
        public CashRegisterResult DoPayIn(decimal sum, IUser cashier, IViewManager viewManager)
        {
            LogInfo("Pay In");

            // Opens a pay-in document, records the amount with no comment, and closes it, so the
            // drawer total changes.
            ResetDeviceState();
            LogInfo($"DoPayIn documentType:{AlfaProtocolPacket.DocumentTypeEnum.PayIn}, sum:{sum}");
            // The pay-in document carries the cashier's name.
            ExecuteWithHandling(() => driver.OpenDocument(AlfaProtocolPacket.DocumentTypeEnum.PayIn, 0, cashier.Name));
            ExecuteWithHandling(() => driver.PayInOut(sum, ""));
            ExecuteWithHandling(driver.CloseDocument);

            LogInfo("Pay In OK");

            return GetCashRegisterData();
        }

        /// <summary>
        /// Осуществляет выплату денег.
        /// </summary>
        /// <param name="sum">Cумма выплаты.</param>
        /// <param name="cashier">Кассир</param>
        /// <param name="viewManager">Менеджер представлений</param>
        /// <returns>Информация о результате выполнения операции.</returns>
        public CashRegisterResult DoPayOut(decimal sum, IUser cashier, IViewManager viewManager)
        {
            LogInfo("Pay Out");

            ResetDeviceState();
            LogInfo($"DoPayOut documentType:{AlfaProtocolPacket.DocumentTypeEnum.PayOut}, sum:{sum}");
            // Unlike pay-in, the pay-out document is opened with an empty cashier name; the amount
            // goes through the same PayInOut command.
            ExecuteWithHandling(() => driver.OpenDocument(AlfaProtocolPacket.DocumentTypeEnum.PayOut, 0, ""));
            ExecuteWithHandling(() => driver.PayInOut(sum, ""));
            ExecuteWithHandling(driver.CloseDocument);

            LogInfo("Pay Out OK");

            return GetCashRegisterData();
        }
        #endregion

        #region OpenDrawer | Открывание денежного ящика
        /// <summary>
        /// Открывает денежный ящик.
        /// </summary>
        /// <param name="cashierName">Имя кассира.</param>
        /// <param name="cashierTaxpayerId">ИНН кассира.</param>
        /// <param name="viewManager">Менеджер представлений</param>
        public void OpenDrawer(string cashierName, string cashierTaxpayerId, IViewManager viewManager)
        {
            LogInfo("Open Drawer");

            // No reset is done first; the drawer command is sent directly.
            ExecuteWithHandling(() => driver.OpenDrawer());

            LogInfo("Open Drawer OK");
        }

        /// <summary>
        /// Проверяем, открыт ли денежный ящик.
        /// ККМ версие МСтар не поддерживает
        /// </summary>
        /// <returns>false</returns>
        public bool IsDrawerOpened()
        {
            // The register cannot report the drawer state, so this always returns false after a
            // warning.
            LogWarn(AlfaProtocolResources.Warn_DrawerStateNotSupported);
            return false;
        }
        #endregion

        #region NotSupported | Нереализованные функции и нереализуемые возможности аппарата

        /// <summary>
        /// Возвращает описание поддерживаемых ККМ команд.
        /// </summary>
        public QueryInfoResult GetQueryInfo()
        {
            LogInfo("Get Query Info");
            // Reports an empty command list, so no commands are advertised for DirectIo.
            return new QueryInfoResult(new List<SupportedCommand>(), false);
        }

        /// <summary>
        /// Исполняет полученную от сервера команду
        /// </summary>
        /// <param name="execute">Данные о команде.</param>
        /// <returns>Результат выполнения</returns>
        public DirectIoResult DirectIo(CommandExecute execute)
        {
            LogInfo(AlfaProtocolResources.Info_DirectIoNotSupported);
            // Only logs and throws; no command reaches the register.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Печать чека для Финляндии
        /// </summary>
        /// <param name="billTask">Данные о печатаемом чеке.</param>
        /// <param name="viewManager">Менеджер представлений</param>
        /// <returns>Информация о состоянии ККМ после печати чека.</returns>
        public CashRegisterResult DoBillCheque(BillTask billTask, IViewManager viewManager)
        {
            // Bill cheques are refused in the same way: the call is logged and
            // NotSupportedException is thrown.
            LogInfo(AlfaProtocolResources.Info_BillNotSupported);
            throw new NotSupportedException();
        }
        #endregion

        #region DoCorrection | Исполняет корректировку чека
        /// <summary>
        /// Opens a correction document for exactly one VAT rate whose taxable sum must equal the
        /// sum of the five payment kinds. The correction is then sent with those payments, the
        /// resolved VAT code and the reason document's name and number, and the document is closed.
        /// Example: VAT entries with taxable sums 0, 500 and 0 and payments of 300 cash and 200
        /// non-cash pass both checks.
        /// </summary>
        public void DoCorrection(CorrectionTask task, IViewManager viewManager)
        {
            LogInfo("Correction");
            ResetDeviceState();
            SetTaxationSystem(task.TaxationSystem);
            // Entries with a zero taxable sum are ignored, so there must be exactly one nonzero
            // entry, not zero or two.
            if (task.VatSum.Count(vatData => vatData.TaxableSum != 0m) != 1)
            {
                LogError(AlfaProtocolResources.Error_SingleVatSupportedInCorrection);
                throw new DeviceException(AlfaProtocolResources.Error_SingleVatSupportedInCorrection);
            }

            var data = task.VatSum.First(data1 => data1.TaxableSum != 0m);

            // The taxable sum must match the payments exactly; 500 against 300 cash plus 150
            // non-cash is refused.
            if (data.TaxableSum != task.CashSum + task.ConsiderationSum + task.CreditSum + task.NonCashSum + task.PrepaymentSum)
            {
                LogError(AlfaProtocolResources.Error_VatSumMustBeEqualToPayments);
                throw new DeviceException(AlfaProtocolResources.Error_VatSumMustBeEqualToPayments);
            }
            // Resolved only after both checks pass and before the document is opened.
            var vat = GetVatId(data);
            LogInfo($"DoCorrection OpenDocunemt(documentType:{AlfaProtocolPacket.DocumentTypeEnum.Correction},section:{0},cashier:{task.CashierName})");
            ExecuteWithHandling(() => driver.OpenDocument(AlfaProtocolPacket.DocumentTypeEnum.Correction, 0, task.CashierName));
            // A cheque correction sends operation type 1 and any other document type sends 3.
            var operationType = task.DocumentType == CorrectionDocumentType.Cheque ? 1 : 3;
            // A predefined reason selects the predefined-reason correction type; any other reason
            // selects correction by document.
            var correctionType = task.CorrectionReason == CorrectionReasonEnum.PreDefined ? (int)AlfaProtocolPacket.CorrectionTypeEnum.ByPredefinedChequeReason : (int)AlfaProtocolPacket.CorrectionTypeEnum.ByDocument;
            LogInfo($"DoCorrection Correction(operationType:{operationType},cashSum:{task.CashSum},noncashSum:{task.NonCashSum},prepaySum:{task.PrepaymentSum},creditSum:{task.CreditSum},considerationSum:{task.ConsiderationSum},corrType:{correctionType},reason:{task.DocumentName},docNumber:{task.DocumentNumber})");
            // The current local time is sent as the reason document's date.
            ExecuteWithHandling(() => driver.Correction(operationType, task.CashSum, task.NonCashSum, task.PrepaymentSum, task.CreditSum, task.ConsiderationSum, vat, correctionType, task.DocumentName, DateTime.Now, task.DocumentNumber));
            ExecuteWithHandling(driver.CloseDocument);
            LogInfo("Correction OK");
        }
        #endregion

        #region CustomerDisplay
        /// <summary>
        /// Показать текст на пользовательском дисплее.
        /// </summary>
        /// <param name="task">Задача на исполнение.</param>
        public void CustomerDisplayText(CustomerDisplayTextTask task)
        {
            // Only logs; no text is sent to a display.
            LogInfo("CustomerDisplayText не поддерживается");
        }

        /// <summary>
        /// Простаивать и прокручивать сообщения заданное время.
        /// </summary>
        /// <param name="timeToIdle">Время, в течении которого необходимо простаивать и прокручивать сообщения заданное.</param>
        public void CustomerDisplayIdle(TimeSpan timeToIdle)
        {
            // Also only logs; the idle time is not used.
            LogInfo("CustomerDisplayIdle не поддерживается");
        }
        #endregion

        #region GetCashRegisterDriverParameters | получение параметров драйвера
        /// <summary>
        /// Получить параметры драйвера ККТ
        /// </summary>
        /// <returns>параметры драйвера ККТ</returns>
        public CashRegisterDriverParameters GetCashRegisterDriverParameters() => new CashRegisterDriverParameters
        {
            CanPrintText = true,
            CanPrintBarcode = true,
            CanPrintQRCode = true,
            CanUseFontSizes = true,
            Font0Width = 48,
            Font1Width = 24,
            Font2Width = 24,
            IsCancellationSupported = false,
            ZeroCashOnClose = true
        };
        #endregion

        #region BasicFunctions

        /// <summary>
        /// Cuts a string into pieces of iterateCount characters, with a shorter last piece:
        /// "abcdefg" with 3 gives "abc", "def", "g", and an empty string gives an empty list.
        /// </summary>
        private static IEnumerable<string> Split(string str, int iterateCount)
        {
            var list = new List<string>();
            for (var i = 0; i < str.Length; i += iterateCount)
                list.Add(str.Length - i >= iterateCount
                    ? str.Substring(i, iterateCount)
                    : str.Substring(i, str.Length - i));

            return list;
        }

        #endregion
    }
}
