namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
    /// <summary>
    /// Values are the error codes the device returns; the gap between 0x0F and 0x20 is part of the
    /// numbering, so new members must keep their exact numeric values.
    /// </summary>
    public enum DeviceResultCodeEnum : int
    {
        NoError = 0x00,
        WrongDeviceState = 0x01,
        WrongCommandCode = 0x02,
        WrongCommandFormatOrParam = 0x03,
        BufferOverflow = 0x04,
        TimeoutByteTransfer = 0x05,
        WrongPassword = 0x06,
        WrongCrc = 0x07,
        PaperEnd = 0x08,
        PrinterNotReady = 0x09,
        SessionOver24H = 0x0A,
        DatetimeMismatch = 0x0B,
        DatetimeLessThanLast = 0x0C,
        WrongFiscalPass = 0x0D,
        NegativeResult = 0x0E,
        NeedToCloseSession = 0x0F,
        FaltalError = 0x20,
        FiscalMemmoryEnd = 0x21
    }

    /// <summary>
    /// Errors raised on the host side of the link, separate from device codes; NoError is also the
    /// default value of a field of this type.
    /// </summary>
    public enum AlfaProtocolResultCode
    {
        /// <summary>
        /// Команда выполнена без ошибок
        /// </summary>
        NoError = 0x00,

        /// <summary>
        /// Нет связи с ФР
        /// </summary>
        Nack = 0x01,

        /// <summary>
        /// Ошибка контрольной суммы в ответе
        /// </summary>
        WrongResponseCrc = 0x02,

        /// <summary>
        /// Некорректный результат выполнения команды
        /// </summary>
        WrongResponse = 0x03,

        /// <summary>
        /// Ошибка соединения
        /// </summary>
        ConnectionError = 0x04,

        /// <summary>
        /// Ошибка серийного порта
        /// </summary>
        SerialAdapterError = 0x05,

        /// <summary>
        /// Ошибка при разборе полученных параметров
        /// </summary>
        DataParseException = 0x06,

        /// <summary>
        /// Неизвестная команда
        /// </summary>
        UnknownCommandCode = 0x07,

        /// <summary>
        /// Неизвестная ошибка
        /// </summary>
        UnknownExceptionCode = 0x08,

        /// <summary>
        /// Некорректное количество параметров
        /// </summary>
        InvalidParametersCount = 0x09,

        /// <summary>
        /// Истекло время ожидания ответа
        /// </summary>
        Timeout = 0x0A
    }
}
