/*
 * Drives the plugin's cash register end to end. Each test instance initializes a Host, starts a
 * FiscalRegister device listening on a COM port of its own, and creates an ICashRegister for that
 * port through the plugin's internal factory. Tests then call the register's operations and
 * compare the results with what the device recorded: printed paper lines, session state, settings
 * and cash in the drawer. Dispose removes the register before disposing the device.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AlfaRegister;
using Brarovo.Front.Api.Data.Device;
using Brarovo.Front.Api.Data.Device.Results;
using Brarovo.Front.Api.Data.Device.Settings;
using Brarovo.Front.Api.Data.Device.Tasks;
using Brarovo.Front.Api.Data.Security;
using Brarovo.Front.Api.Devices;
using Brarovo.Front.Api.Exceptions;
using Brarovo.Front.Api.MStarFiscalRegister;
using Brarovo.Front.Api.MStarFiscalRegister.Driver;
using FrontHost;
using Xunit;

namespace Tests.MStarFiscalRegister
{
    /// <summary>
    /// The terminal refuses the plugin's factory for want of a licence, so behind that check each test
    /// creates the factory and a register directly, with the default settings pointed at a stand-in
    /// register (stubs/AlfaRegister) on a pseudo-terminal, through the real driver and serial port.
    /// </summary>
    public sealed class MStarAfpTests : IDisposable
    {
        /// <summary>
        /// A static counter starting at 900; each instance takes the next number, and so does the
        /// setup test's second device.
        /// </summary>
        private static int nextPort = 900;
        private readonly FiscalRegister device = new FiscalRegister();
        private readonly int port = nextPort++;
        private readonly ICashRegister register;

        public MStarAfpTests()
        {
            new Host(Path.GetTempPath()).Initialize(typeof(MStarAfpPlugin));
            device.Listen("COM" + port);
            // The register is created only after the device is listening, using default settings
            // whose port is replaced with this instance's port.
            register = Factory().Create(Guid.NewGuid(), Settings(port));
        }

        public void Dispose()
        {
            register.RemoveDevice();
            device.Dispose();
        }

        private static ICashRegisterFactory Factory() => (ICashRegisterFactory)Activator.CreateInstance(
            typeof(MStarAfpPlugin).Assembly.GetType("Brarovo.Front.Api.MStarFiscalRegister.MStarAfpFactory"), true);

        private static CashRegisterSettings Settings(int comPort)
        {
            var settings = (CashRegisterSettings)Factory().DefaultDeviceSettings;
            // Drops any existing ComPortNumber entry and appends one with the given port, so
            // exactly one remains.
            settings.Settings = settings.Settings.Where(s => s.Name != "ComPortNumber")
                .Concat(new[] { new DeviceNumberSetting { Name = "ComPortNumber", Value = comPort } }).ToList();
            settings.Autorun = true;
            return settings;
        }

        /// <summary>
        /// Vat defaults to 20 and IsTaxable to true; TaxId stays null unless given.
        /// </summary>
        private static ChequeSale Sale(string name, decimal amount, decimal price, decimal sum, string taxId = null, decimal? vat = 20m) =>
            new ChequeSale { Name = name, Amount = amount, Price = price, Sum = sum, TaxId = taxId, Vat = vat, IsTaxable = true };

        private sealed class Cashier : IUser
        {
            public Guid Id { get; } = Guid.NewGuid();
            public string Name => "Иванова";
            public string CellPhone => "";
        }

        /// <summary>
        /// Passes only when the action throws a DeviceException with exactly this message and the
        /// device's paper gained no lines, so the refusal came before anything was printed.
        /// </summary>
        private void Refused(string message, Action action)
        {
            var paper = device.Paper.Count;
            Assert.Equal(message, Assert.Throws<DeviceException>(action).Message);
            Assert.Equal(paper, device.Paper.Count);
        }

        [Fact]
        public void TerminalRefusesThePluginsFactoryForWantOfALicenceAndThePluginLogsIt()
        {
            var log = new StringWriter();
            var error = Console.Error;
            // Console.Error is redirected to catch the plugin's warning and restored in finally,
            // even if Dispose throws.
            Console.SetError(log);
            try
            {
                new MStarAfpPlugin().Dispose();
            }
            finally
            {
                Console.SetError(error);
            }
            Assert.Contains("WARN", log.ToString());
            Assert.Contains("'MStar AFP' is not registered", log.ToString());
        }

        [Fact]
        public void StartReadsThePaymentTypesStopStopsAndSetupRestartsOnTheNewPort()
        {
            // 0x15 is the ASCII NAK answer to the enquiry, which makes Start fail with a
            // connection error; 0x06, ACK, lets Start succeed.
            device.EnquiryAnswer = 0x15;
            Assert.Equal("Ошибка соединения", Assert.Throws<DeviceException>(() => register.Start()).Message);
            device.EnquiryAnswer = 0x06;
            register.Start();
            var info = register.GetDeviceInfo();
            Assert.Equal(State.Started, info.State);
            Assert.Equal("Устройство запущено", info.Comment);
            // The payment type names are read from the register during Start.
            Assert.Equal(new[] { "НАЛИЧНЫЕ", "БЕЗНАЛИЧНЫЕ", "ПРЕДОПЛАТА", "КРЕДИТ" },
                ((CashRegisterSettings)info.Settings).FiscalRegisterPaymentTypes.Select(p => p.Name));
            Assert.Equal(24, register.GetCashRegisterDriverParameters().Font1Width);

            register.Stop();
            Assert.Equal(State.Stopped, register.GetDeviceInfo().State);

            register.Start();
            using (var other = new FiscalRegister())
            {
                var otherPort = nextPort++;
                other.Listen("COM" + otherPort);
                // Setup with a new port while the register is started moves it there. The drawer
                // opens on the new device only, and the state stays Started.
                register.Setup(Settings(otherPort));
                register.OpenDrawer("Иванова", "", null);
                Assert.Equal(State.Started, register.GetDeviceInfo().State);
                Assert.Equal(1, other.DrawerOpenings);
                Assert.Equal(0, device.DrawerOpenings);
            }
            // After RemoveDevice, Setup with the first port followed by Start brings the register
            // back to Started.
            register.RemoveDevice();
            register.Setup(Settings(port));
            register.Start();
            Assert.Equal(State.Started, register.GetDeviceInfo().State);
        }

        [Fact]
        public void SessionOpensWithTheCashiersTaxpayerIdAndOpeningItAgainOnlyWarns()
        {
            register.Start();
            register.DoOpenSession("Иванова", "1234567890", null);
            Assert.True(device.SessionOpen);
            // The ten-digit taxpayer id is stored in the device's settings left-padded with zeros
            // to twelve digits.
            Assert.Equal("001234567890", device.Settings["77/0"]);

            // Opening again while the session is open leaves the session number at 1.
            register.DoOpenSession("Иванова", "1234567890", null);
            Assert.Equal(1, device.SessionNumber);
        }

        [Fact]
        public void SaleAndReturnChequesMoveTheCashAndTheSessionIncome()
        {
            register.Start();
            register.DoOpenSession("Иванова", "", null);
            var sale = new ChequeTask
            {
                Sales = { Sale("Борщ", 2m, 150m, 300m), Sale("Морс", 1m, 99.5m, 99.5m, taxId: "1"), Sale("Хлеб", 3m, 33.333m, 100m) },
                CardPayments = { new ChequeCardPayment { Sum = 200m, IsDefaultNonCash = true } },
                CashPayment = 350m,
                TextAfterCheque = "Спасибо!"
            };
            // The lines total 300 + 99.5 + 100 = 499.5, and card 200 plus cash 350 pays 550. The
            // drawer therefore gains 350 - 50.5 = 299.5. For the third line, 3 x 33.333 = 99.999,
            // which cannot give 100.
            var result = register.DoCheque(sale, null);
            // 499.50 due, 550 paid: 50.50 change from the cash; a price that can't give the line's sum
            // is sent as one unit of the sum.
            Assert.Contains("Хлеб 1 x 100.00 = 100.00 НДС0", device.Paper);
            Assert.Contains("ИТОГ 499.50 СДАЧА 50.50 СНО 1", device.Paper);
            Assert.Equal(299.5m, result.CashSum);
            Assert.Equal(499.5m, result.TotalIncomeSum);
            Assert.Equal(2, result.BillNumber);

            var refund = new ChequeTask { IsRefund = true, Sales = { Sale("Морс", 1m, 99.5m, 99.5m, taxId: "1") }, CashPayment = 99.5m };
            // Refunding 99.5 in cash takes the drawer from 299.5 to 200 and the income from 499.5
            // to 400.
            result = register.DoCheque(refund, null);
            Assert.Equal(200m, result.CashSum);
            Assert.Equal(400m, result.TotalIncomeSum);

            var rounded = new ChequeTask { Sales = { Sale("Чай", 3m, 33.43m, 100.29m) }, CashPayment = 100m, RoundSum = 0.29m, ResultSum = 100m };
            // 3 x 33.43 = 100.29, rounded down by 0.29 to 100 paid in cash, so the drawer goes
            // from 200 to 300.
            Assert.Equal(300m, register.DoCheque(rounded, null).CashSum);
        }

        [Fact]
        public void ChequesTheRegisterCantTakeAreRefusedBeforeAnythingIsPrinted()
        {
            // The refusals below are checked with the device reporting firmware 4410.
            device.Firmware = 4410;
            register.Start();
            register.DoOpenSession("Иванова", "", null);
            // A factory, so that each case starts from an unmodified cheque.
            Func<ChequeTask> cheque = () => new ChequeTask { Sales = { Sale("Борщ", 1m, 150m, 150m) }, CashPayment = 150m };

            // Each case changes one thing the register refuses: a discount, a cancellation, a VAT
            // rate of 7 missing from the register's configuration, or rounding.
            var discount = cheque();
            discount.DiscountSum = 10m;
            Refused("Тип оплаты, выбранный для начисления скидки и наценки не поддерживается", () => register.DoCheque(discount, null));
            var cancellation = cheque();
            cancellation.IsCancellation = true;
            Refused("Аннуляция не поддерживается", () => register.DoCheque(cancellation, null));
            var unknownVat = cheque();
            unknownVat.Sales[0].Vat = 7m;
            Refused("В конфигурации фискального регистратора отсутствует ставка НДС с процентом {0}", () => register.DoCheque(unknownVat, null));
            var rounding = cheque();
            rounding.RoundSum = 0.5m;
            Refused("Округление не поддерживается", () => register.DoCheque(rounding, null));
        }

        [Fact]
        public void XReportPrintsAndZReportClosesTheSessionOnce()
        {
            register.Start();
            register.DoOpenSession("Иванова", "", null);
            register.DoPayIn(500m, new Cashier(), null);

            // The pay-in of 500 is the session's only cash, so the X report shows 500 and prints a
            // line with the cashier and the cash total.
            Assert.Equal(500m, register.DoXReport("Иванова", "", null).CashSum);
            Assert.Contains("X-ОТЧЕТ Иванова НАЛИЧНЫЕ 500.00", device.Paper);

            // The Z report closes the session, and its result holds cash 0 and session number 1.
            var result = register.DoZReport("Иванова", "", false, null);
            Assert.False(device.SessionOpen);
            Assert.Equal(0m, result.CashSum);
            Assert.Equal(1, result.SessionNumber);
            var paper = device.Paper.Count;
            // With the session already closed, a second Z report prints nothing.
            register.DoZReport("Иванова", "", false, null);
            Assert.Equal(paper, device.Paper.Count);
        }

        [Fact]
        public void PayInAndPayOutMoveTheCashAndTheDevicesRefusalComesBackAsADeviceError()
        {
            register.Start();
            register.DoOpenSession("Иванова", "", null);
            Assert.Equal(500m, register.DoPayIn(500m, new Cashier(), null).CashSum);
            // 500 in and 200 out leaves 300.
            Assert.Equal(300m, register.DoPayOut(200m, new Cashier(), null).CashSum);

            // Paying out 1000 against 300 is refused by the device, and the device's message comes
            // back as the exception message.
            Assert.Equal("Отрицательный результат", Assert.Throws<DeviceException>(() => register.DoPayOut(1000m, new Cashier(), null)).Message);
            // The next job cancels the document the refusal left open.
            Assert.Equal(200m, register.DoPayOut(100m, new Cashier(), null).CashSum);
        }

        [Fact]
        public void CorrectionChequeTakesOneVatWhoseSumIsThePayments()
        {
            register.Start();
            register.DoOpenSession("Иванова", "", null);
            // Cash 60 plus non-cash 40 equals the single VAT's taxable sum of 100, which the
            // register accepts; only the cash part reaches the drawer.
            var task = new CorrectionTask
            {
                DocumentType = CorrectionDocumentType.Cheque,
                DocumentName = "Акт",
                DocumentNumber = "7",
                CashSum = 60m,
                NonCashSum = 40m,
                VatSum = { new CashRegisterVatData { TaxId = "1", TaxableSum = 100m, IsTaxable = true } }
            };
            register.DoCorrection(task, null);
            Assert.Contains("КОРРЕКЦИЯ 1 100.00 НДС1 Акт 7", device.Paper);
            Assert.Equal(60m, device.CashInDrawer);

            // A second VAT entry is refused. After it is removed, cash 70 makes the payments 110
            // against the VAT's 100, which is refused too; neither case prints anything.
            task.VatSum.Add(new CashRegisterVatData { TaxId = "0", TaxableSum = 10m, IsTaxable = true });
            Refused("Для чековых корректировок без корректировки излишне оплаченной суммы поддерживается только 1 налог", () => register.DoCorrection(task, null));
            task.VatSum.RemoveAt(1);
            task.CashSum = 70m;
            Refused("Суммы всех НДС ({0}) должны совпадать с суммой чека ({1})", () => register.DoCorrection(task, null));
        }

        [Fact]
        public void PrintedTextKeepsTheChosenFontAndPrintsBarcodeAndQrCode()
        {
            register.Start();
            // A font tag keeps its font until another is chosen, so the second line, outside the
            // f1 tag, still carries font 1's marker. Both CRLF and LF end a line, the QR size and
            // correction level are recorded as 6/2, and pagecut adds no paper line.
            register.PrintText("<f1>Заказ 12</f1>\r\nСтол 3\n<f0>Официант</f0>\n<barcode>4600000000008</barcode>\n" +
                "<qrcode size=\"large\" correction=\"high\">https://example.org/c</qrcode>\n<pagecut/>");
            Assert.Equal(new[] { "[32] Заказ 12", "[32] Стол 3", "[0] Официант", "[ШК 2] 4600000000008", "[QR 6/2] https://example.org/c" }, device.Paper);
        }

        [Fact]
        public void RegisterDataAndStatusComeFromTheRegister()
        {
            register.Start();
            register.DoOpenSession("Иванова", "", null);
            // One sale after opening the session, so the register's counters have something to
            // report.
            register.DoCheque(new ChequeTask { Sales = { Sale("Борщ", 1m, 150m, 150m) }, CashPayment = 150m }, null);

            var data = register.GetCashRegisterData();
            Assert.Equal(device.SerialNumber, data.SerialNumber);
            Assert.Equal(1, data.SessionNumber);
            Assert.Equal(3, data.DocumentNumber);
            // The register's clock must read within the last minute.
            Assert.InRange(DateTime.Parse(data.DateTime), DateTime.Now.AddMinutes(-1), DateTime.Now);

            // Asks for every status field at once.
            var status = register.GetCashRegisterStatus((CashRegisterStatusField[])Enum.GetValues(typeof(CashRegisterStatusField)));
            Assert.Equal(1, status.SessionStatus);
            Assert.Equal((int)FnExchangeStatus.FnStatusEnum.HaveOfdMessages, status.FnResponseCode);
            Assert.Equal(2, status.OfdBufferedDocuments);
            Assert.Equal(device.RegistrationNumber, status.OfdKkmRegistrationNumber);
            Assert.Equal(device.TaxpayerId, status.OfdTaxpayerIdNumber);
        }

        [Fact]
        public void PacketIdsRunFrom0x21To0xEEAndWrapTo0x20()
        {
            // A driver opened directly on this test's port, outside the register.
            var driver = new AlfaProtocolDriver("COM" + port, 115200);
            driver.Start(); // the enquiry takes 0x21 but sends no id
            // From 0x22 to 0xEE inclusive is 205 requests, each taking the next id.
            for (var id = 0x22; id <= 0xEE; id++)
                driver.GetDateTime();
            Assert.Equal(0xEE, device.LastPacketId);
            driver.GetDateTime();
            // The request after 0xEE wraps around to 0x20.
            Assert.Equal(0x20, device.LastPacketId);
            driver.Stop();
        }
    }
}
