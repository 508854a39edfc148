using System;
using System.Linq;
using System.Threading;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
    /// <summary>  
    /// Класс планшета Альфа - Протокол  
    /// </summary>  

    public class AlfaProtocolDriver
    {
        #region fields

        /// <summary>
        /// Null until Start and after Stop. Start reuses an existing instance rather than creating
        /// a new one.
        /// </summary>
        private IAlfaConnection adapter;

        /// <summary>  Порт  </summary> 
        private readonly string port;

        /// <summary>  Скорость порта  </summary> 
        private readonly int baudRate;

        /// <summary>  Номер запроса  </summary> 
        private int requestId;

        /// <summary>  Минимальный код имени последовательности  </summary> 
        private const int MinRequestNumber = 0x20;

        /// <summary>  Максимальный код имени последовательности  </summary> 
        private const int MaxRequestNumber = 0xEF;

        /// <summary>  Пароль по умолчанию  </summary> 
        private const string DefaultPassword = "PIRI";

        /// <summary>  Пароль  </summary> 
        private readonly string password;

        /// <summary>  Режим отладки  </summary> 
        private readonly bool debugMode;

        /// <summary>
        /// Таймаут
        /// </summary>
        private readonly TimeSpan operationTimeout = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Serializes SendCommand so that only one exchange is on the serial link at a time.
        /// </summary>
        private readonly object syncRoot = new object();

        #endregion

        /// <summary>  
        /// Создание экземпляра драйвера  
        /// </summary>  
        /// <param name="port">Порт</param>  
        /// <param name="baudRate">Скорость порта</param>        
        public AlfaProtocolDriver(string port, int baudRate, string password = DefaultPassword, bool debugMode = false)
        {
            this.port = port;
            this.baudRate = baudRate;
            // The first id handed out is MinRequestNumber + 1, because GetNewRequestId
            // pre-increments.
            this.requestId = MinRequestNumber;
            this.password = password;
            this.debugMode = debugMode;
        }

        /// <summary>
        /// Запуск драйвера
        /// </summary>
        public void Start()
        {
            // The message is already interpolated, so any '{' in it would be read by InfoFormat as
            // a format placeholder.
            PluginContext.Log.InfoFormat($"{nameof(AlfaProtocolDriver)} {nameof(Start)}()");
            if(adapter == null)
                adapter = new AlfaProtocolSerialAdapter(port, baudRate);
            // Must be set before Connect so that the connection phase runs in the same debug mode.
            adapter.DebugMode = debugMode;
            adapter.Connect();
            // Start succeeds only if the device answers the enquiry packet. Otherwise the adapter
            // is disposed and ConnectionError is thrown.
            if(!CheckConnection())
            {
                adapter.Dispose();
                throw new AlfaProtocolException(AlfaProtocolResultCode.ConnectionError);
            }
        }

        /// <summary>
        /// Остановка драйвера
        /// </summary>
        public void Stop()
        {
            PluginContext.Log.InfoFormat($"{nameof(AlfaProtocolDriver)} {nameof(Stop)}()");
            // Stop can be called repeatedly or before Start.
            if(adapter == null)
                return;
            adapter.Dispose();
            adapter = null;
        }

        /// <summary>
        /// Драйвер подключен
        /// </summary>
        public bool Connected() => adapter != null && adapter.Connected;

        /// <summary>
        /// Запросить следующий номер чека
        /// </summary>
        /// <returns>Номер следующего чека</returns>
        public int GetNextReceiptNumber() =>
            ExcecuteWithThrow(() => SendCommand<RequestSessionTotalsResult>(
                    new RequestSessionTotals(password,
                        GetNewRequestId(),
                        RequestSessionTotals.RequestDataEnum.NextReceiptNumber)),
                    nameof(GetNextReceiptNumber))
                .IntValues.First();

        /// <summary>
        /// Запросить номер текущей смены
        /// </summary>
        /// <returns>Номер текущей смены</returns>
        public int GetSessionNumber() =>
            ExcecuteWithThrow(() => SendCommand<RequestSessionTotalsResult>(
                    new RequestSessionTotals(password,
                        GetNewRequestId(),
                        RequestSessionTotals.RequestDataEnum.SessionNumber)),
                    nameof(GetSessionNumber))
                .IntValues.First();

        /// <summary>
        /// Запросить параметры текущей смены
        /// </summary>
        /// <returns>Результат запроса параметров текущей смены</returns>
        public RequestSessionTotalsResult GetSessionTotals(RequestSessionTotals.RequestDataEnum requestedData) =>
            ExcecuteWithThrow(() => SendCommand<RequestSessionTotalsResult>(
                    new RequestSessionTotals(password,
                        GetNewRequestId(), requestedData)),
                $"{nameof(GetSessionTotals)}({requestedData})");

        /// <summary>
        /// Запросить информацию о чеках НПД
        /// </summary>
        /// <returns>Результат запроса информации о чеках НПД</returns>
        public RequestInfoResult GetInfo(RequestInfo.RequestDataEnum requestedData) =>
            ExcecuteWithThrow(() => SendCommand<RequestInfoResult>(
                    new RequestInfo(password,
                        GetNewRequestId(), requestedData)),
                $"{nameof(GetInfo)}({requestedData})");

        /// <summary>
        /// Получить дату и время
        /// </summary>
        /// <returns>Дата и время</returns>
        public DateTime GetDateTime() =>
            ExcecuteWithThrow(() => SendCommand<ReadDateTimeResult>(
                    new AlfaProtocolSendPacket(AlfaProtocolPacket.AlfaProtocolCommand.ReadDateTime,
                        password,
                        GetNewRequestId())),
                    nameof(GetDateTime))
                .CurrentDateTime;

        /// <summary>
        /// Получить статус планшета
        /// </summary>
        /// <returns>Статус планшета</returns>
        public PrintingDeviceStateResult.PrintingDeviceStateFlags GetPrintingDeviceState() =>
            ExcecuteWithThrow(() => SendCommand<PrintingDeviceStateResult>(
                    new AlfaProtocolSendPacket(AlfaProtocolPacket.AlfaProtocolCommand.PrintingDeviceState,
                        password,
                        GetNewRequestId())),
                    nameof(GetPrintingDeviceState))
                .PrintingDeviceState;

        /// <summary>
        /// Получить флаг состояния статуса планшета
        /// </summary>
        /// <returns>Статус планшета</returns>
        public RequestFlagsStateResult GetStateFlags() =>
            ExcecuteWithThrow(() => SendCommand<RequestFlagsStateResult>(
                    new RequestFlagsState(password, GetNewRequestId())),
                    nameof(GetStateFlags));

        /// <summary>
        /// Запрос на открытие смены
        /// </summary>
        /// <param name="operatorName">Имя оператора</param>
        public void OpenSession(string operatorName) =>
            ExcecuteWithThrow(() => SendCommand<AlfaProtocolRespPacket>(
                new OpenSession(password, GetNewRequestId(), operatorName)),
                nameof(OpenSession) + $"({operatorName})");

        /// <summary>
        /// Запрос на открытие документа
        /// </summary>
        /// <param name="documentType">Тип документа</param>
        /// <param name="section">Секция</param>
        /// <param name="operatorName">Имя оператора</param>
        public void OpenDocument(AlfaProtocolPacket.DocumentTypeEnum documentType, int section, string operatorName) =>
            ExcecuteWithThrow(() => SendCommand<AlfaProtocolRespPacket>(
                    new OpenDocument(password, GetNewRequestId(),
                        documentType, section, operatorName)),
                $"{nameof(OpenDocument)}({documentType},{section},{operatorName})");

        /// <summary>
        /// Отмена документа
        /// </summary>
        public void CancelDocument() =>
            ExcecuteWithThrow(() => SendCommand<AlfaProtocolRespPacket>(
                    new AlfaProtocolSendPacket(AlfaProtocolPacket.AlfaProtocolCommand.CancelDocument,
                        password,
                        GetNewRequestId())),
                    nameof(CancelDocument));

        /// <summary>
        /// Регистрация товарной позиции
        /// </summary>
        /// <param name="name">Наименование товара</param>
        /// <param name="quantity">Количество</param>
        /// <param name="price">Цена</param>
        /// <param name="taxId">Код налога</param>
        /// <param name="code">Код умной скидки</param>
        /// <param name="number">Штрихкод</param>
        public void AddItem(string name, decimal quantity, decimal price, int taxId, string code = "", string number = "", int section = 0) =>
            ExcecuteWithThrow(() => SendCommand<AlfaProtocolRespPacket>(
                    new AddItem(password, GetNewRequestId(), name,
                        quantity, price, taxId, code, number, section)),
                $"{nameof(AddItem)}({name},{quantity},{price},{taxId},{code},{number},{section})");

        /// <summary>
        /// Регистрация оплаты
        /// </summary>
        /// <param name="paymentId">Номер итога (ранее зарегистрированного устройства оплаты)</param>
        /// <param name="sum">Сумма</param>
        /// <param name="additionalText">Дополнительный текст</param>
        public AlfaProtocolRespPacket AddPayment(int paymentId, decimal sum, string additionalText) =>
            ExcecuteWithThrow(() => SendCommand<AlfaProtocolRespPacket>(
                    new Payment(password, GetNewRequestId(),
                        paymentId, sum, additionalText)),
                $"{nameof(AddPayment)}({paymentId},{sum},{additionalText})");

        /// <summary>
        /// Регистрация оплаты
        /// </summary>
        /// <param name="paymentId">Номер итога (ранее зарегистрированного устройства оплаты)</param>
        /// <param name="sum">Сумма</param>
        /// <param name="additionalText">Дополнительный текст</param>
        /// <param name="totalSum">Общий итог</param>
        public AlfaProtocolRespPacket AddExternalPayment(int paymentId, decimal sum, string additionalText, decimal totalSum) =>
            ExcecuteWithThrow(() => SendCommand<AlfaProtocolRespPacket>(
                    new ExternalPayment(password, GetNewRequestId(),
                        paymentId, sum, additionalText, totalSum)),
                $"{nameof(AddExternalPayment)}({paymentId},{sum},{additionalText},{totalSum})");

        /// <summary>
        /// Закрытие документа оплаты
        /// </summary>
        public AlfaProtocolRespPacket CloseDocument() =>
            ExcecuteWithThrow(() => SendCommand<AlfaProtocolRespPacket>(
                    new CloseDocument(password, GetNewRequestId(), true)),
                nameof(CloseDocument));

        /// <summary>
        /// Осуществить выплату из кассы
        /// </summary>
        /// <param name="sum">Сумма выплаты</param>
        /// <param name="moneyName">Название наличности</param>
        public AlfaProtocolRespPacket PayInOut(decimal sum, string moneyName = "") =>
            ExcecuteWithThrow(() => SendCommand<AlfaProtocolRespPacket>(
                    new PayInOut(password, GetNewRequestId(), moneyName, sum)),
                $"{nameof(PayInOut)}({sum},{moneyName})");

        /// <summary>
        /// Свободная печать текста
        /// </summary>
        /// <param name="text">Текст</param>
        /// <param name="attributes">Шаблон представления текста с типом выравнивания и форматом символа</param>
        public void PrintText(string text, PrintText.AttributeFlags attributes = Driver.PrintText.AttributeFlags.Default) =>
            ExcecuteWithThrow(() => SendCommand<AlfaProtocolRespPacket>(
                    new PrintText(password, GetNewRequestId(), text, attributes)),
                $"{nameof(PrintText)}({text},{attributes})");

        /// <summary>
        /// Закрытие текущей смены
        /// </summary>
        /// <param name="operatorName">Имя оператора</param>
        public void CloseSession(string operatorName) =>
            ExcecuteWithThrow(() => SendCommand<AlfaProtocolRespPacket>(
                    new PrintZReport(password, GetNewRequestId(), operatorName)),
                nameof(CloseSession) + $"({operatorName})");

        /// <summary>
        /// Печать X отчета
        /// </summary>
        /// <param name="operatorName">Имя оператора</param>
        public void XReport(string operatorName) =>
            ExcecuteWithThrow(() => SendCommand<AlfaProtocolRespPacket>(
                    new PrintXReport(password, GetNewRequestId(), operatorName)),
                    nameof(XReport) + $"({operatorName})");

        /// <summary>
        /// Запрос настройки
        /// </summary>
        /// <param name="number">Номер настройки</param>
        /// <param name="index">Порядковый номер настройки</param>
        /// <returns>Прочитанное значение настройки</returns>
        private ReadSettingsResult GetSetting(int number, int index = 0) =>
            ExcecuteWithThrow(() => SendCommand<ReadSettingsResult>(
                    new ReadSettings(password, GetNewRequestId(), number, index)),
                $"{nameof(GetSetting)}({number},{index})");

        /// <summary>
        /// Public overload that restricts callers to the known setting numbers in
        /// SettingsTableEnum.
        /// </summary>
        public ReadSettingsResult GetSetting(SettingsTableEnum table, int index = 0) => GetSetting((int) table, index);

        /// <summary>
        /// Запрос на запись настройки
        /// </summary>
        /// <param name="number">Номер настройки</param>
        /// <param name="index">Порядковый номер настройки</param>
        /// <param name="value">Записываемое значение</param>
        private void WriteSetting(int number, string value, int index = 0) =>
            ExcecuteWithThrow(() => SendCommand<AlfaProtocolRespPacket>(
                    new WriteSettings(password, GetNewRequestId(), number, index, value)),
                $"{nameof(WriteSetting)}({number},{index},{value})");

        /// <summary>
        /// Public overload that restricts writes to the known setting numbers in SettingsTableEnum.
        /// </summary>
        public void WriteSetting(SettingsTableEnum table, string value, int index = 0) => WriteSetting((int) table, value, index);

        /// <summary>
        /// Открыть денежный ящик
        /// </summary>
        public void OpenDrawer() =>
            ExcecuteWithThrow(() => SendCommand<AlfaProtocolRespPacket>(
                    new AlfaProtocolSendPacket(AlfaProtocolPacket.AlfaProtocolCommand.OpenDrawer, password, GetNewRequestId())),
                    nameof(OpenDrawer));

        /// <summary>
        /// Добавить коррекцию
        /// </summary>
        public void Correction(int operationType, decimal cashSum, decimal cardSum, decimal prepaySum, decimal creditSum,
            decimal otherSum, int taxNumber, int correctionType, string correctionReason, DateTime correctionDate, string documentNumber) =>
            ExcecuteWithThrow(() => SendCommand<AlfaProtocolRespPacket>(
                    new AddCorrection(password, GetNewRequestId(), operationType, cashSum, cardSum, prepaySum, creditSum, otherSum,
                        taxNumber, correctionType, correctionReason, correctionDate, documentNumber)),
                    nameof(Correction));

        /// <summary>
        /// Returns the response packet so the caller can inspect more than the result code.
        /// </summary>
        public AlfaProtocolRespPacket SetTaxationSystem(SetTaxationSystem.TaxationSystemEnum taxationSystem) =>
            ExcecuteWithThrow(() => SendCommand<AlfaProtocolRespPacket>(
                    new SetTaxationSystem(password, GetNewRequestId(), taxationSystem)),
                    nameof(SetTaxationSystem));

        /// <summary>
        /// Sends a device request with the given customer address. A non-NoError result throws.
        /// </summary>
        public void SetCustomerAddress(string customerAddress) =>
            ExcecuteWithThrow(() => SendCommand<AlfaProtocolRespPacket>(
                    new SetCustomerAddress(password, GetNewRequestId(), customerAddress)),
                    nameof(SetCustomerAddress));

        /// <summary>
        /// Sends a receipt attribute for the given tag. A non-NoError result throws.
        /// </summary>
        public void SetAttribute(SetReceiptAttribute.TagNumberEnum tagNumber, string attributeValue) =>
            ExcecuteWithThrow(() => SendCommand<AlfaProtocolRespPacket>(
                    new SetReceiptAttribute(password, GetNewRequestId(), tagNumber, attributeValue)),
                    nameof(SetAttribute));

        /// <summary>
        /// Печать штрих-кода
        /// </summary>
        ///  <param name="printMode">Тип печати штрих кода(Линейный\Двумерный)</param>
        /// <param name="width">Ширина области печати/Масштаб печати</param>
        /// <param name="height">Высота штрихкода</param>
        /// <param name="barcodeType">Вид штрих кода для печати</param>
        /// <param name="barcode">Содержимое штрх кода</param>
        public void PrintBarcode(PrintBarcode.PrintModeEnum printMode, int width, int height,
            PrintBarcode.BarcodeTypeEnum barcodeType, string barcode) =>
            ExcecuteWithThrow(() => SendCommand<AlfaProtocolRespPacket>(
                    new PrintBarcode(password, GetNewRequestId(), printMode, width, height, barcodeType, barcode)),
                    nameof(PrintBarcode));

        /// <summary>
        /// Печать штрих-кода
        /// </summary>
        /// <param name="pointSize">Размер точки 1..16</param>
        /// <param name="correction">Уровень коррекции 0..3</param>
        /// <param name="barcode">Содержимое штрх кода 2...200</param>
        public void PrintQrCode(int pointSize, int correction, string barcode) =>
            ExcecuteWithThrow(() => SendCommand<AlfaProtocolRespPacket>(
                    new PrintQr(password, GetNewRequestId(), pointSize, correction, barcode)),
                    nameof(PrintQrCode));

        /// <summary>
        /// Запрос состояния фискального накопителя
        /// </summary>
        /// <returns>Результат запроса состояния ФН</returns>
        public FnStateResult GetFnInfo() =>
            ExcecuteWithThrow(() => SendCommand<FnStateResult>(
                    new AlfaProtocolSendPacket(AlfaProtocolPacket.AlfaProtocolCommand.GetFnState, password, GetNewRequestId())),
                nameof(GetFnInfo));

        /// <summary>
        /// Запрос состояния Обмена с Фискальным Накопителем
        /// </summary>
        /// <returns>Результат запроса состояния Обмена с ФН</returns>
        public FnExchangeStatus GetFnExchangeStatus() =>
            ExcecuteWithThrow(() => SendCommand<FnExchangeStatus>(
                    new AlfaProtocolSendPacket(AlfaProtocolPacket.AlfaProtocolCommand.GetFnState, password, GetNewRequestId())),
                nameof(GetFnExchangeStatus));

        /// <summary>
        /// Проверить связь с устройством
        /// </summary>
        /// <returns>Результат проверки связи</returns>
        public bool CheckConnection()
        {
            try
            {
                return ExcecuteWithThrow(() => SendCommand<AlfaProtocolRespPacket>(
                        new EnqCommand(password, GetNewRequestId())),
                    nameof(CheckConnection)).ResultCode == DeviceResultCodeEnum.NoError;
            }
            catch(AlfaProtocolException)
            {
                // No acknowledge (an error code or no answer in time) means no connection.
                return false;
            }
        }

        /// <summary>
        /// Every public command goes through here. A null response or any code other than NoError
        /// becomes an AlfaProtocolException, so callers only ever receive successful packets.
        /// </summary>
        private T ExcecuteWithThrow<T>(Func<T> func, string operationName) where T : AlfaProtocolRespPacket
        {
            if(debugMode)
                PluginContext.Log.InfoFormat("AlfaProtocolDriver ExcecuteWithThrow {0}", operationName);

            // The id and packet are built inside func, before SendCommand takes the lock.
            var respPacket = func.Invoke();
            if(respPacket == null)
                throw new AlfaProtocolException(AlfaProtocolResultCode.WrongResponse);
            if(respPacket.ResultCode != DeviceResultCodeEnum.NoError)
            {
                // The error is logged with the operation name and arguments before throwing,
                // because the exception itself carries only the code.
                PluginContext.Log.ErrorFormat(
                    "AlfaProtocolDriver {0} Result Code: {1}, Error Message: {2}",
                    operationName, respPacket.ResultCode, respPacket.ErrorMessage);
                throw new AlfaProtocolException(respPacket.ResultCode);
            }

            // Successful results are logged only in debug mode, to keep normal logs short.
            if(debugMode)
                PluginContext.Log.InfoFormat(
                    "AlfaProtocolDriver {0} Result Code: {1}",
                    operationName, respPacket.ResultCode);

            return respPacket;
        }

        /// <summary>
        /// Получить ID следующего запроса
        /// </summary>
        /// <returns>Новый ID</returns>
        private int GetNewRequestId()
        {
            // Ids cycle through 0x20..0xEE. Reaching 0xEF, or anything below 0x20, resets to 0x20.
            // For example, 0xEE is followed by 0x20.
            lock(syncRoot)
            {
                requestId = (((++requestId) < MinRequestNumber) || (requestId >= MaxRequestNumber)) ? MinRequestNumber : requestId;
                return requestId;
            }
        }

        /// <summary>
        /// Данные таблицы и поля настроек
        /// </summary>
        public enum SettingsTableEnum : int
        {
            /// <summary>
            /// These values are device setting numbers, passed as-is as the number argument of
            /// ReadSettings and WriteSettings.
            /// </summary>
            DealerPhone = 0x55,
            CashierTin = 0x4D,
            SettlementPlace = 0x42,
            SettlementAddress = 0x3D,
            PaymentName = 0x20,
            PaymentType = 0x21
        }

        /// <summary>
        /// TResponse needs new() so the adapter can create the typed response to deserialize into.
        /// </summary>
        private TResponse SendCommand<TResponse>(AlfaProtocolSendPacket packet) where TResponse : AlfaProtocolRespPacket, new()
        {
            // Held for the whole exchange, so a concurrent call waits up to one full timeout per
            // queued command.
            lock(syncRoot)
            {
                // Each command gets its own 10-second budget. The token cancels the exchange after
                // operationTimeout, which defaults to 10 seconds.
                using(var cancellationSource = new CancellationTokenSource(operationTimeout))
                    return adapter.ExecuteCommand<TResponse>(packet, cancellationSource.Token);
            }
        }
    }
}
