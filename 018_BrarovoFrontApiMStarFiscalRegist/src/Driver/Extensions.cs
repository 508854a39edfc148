/*
 * Turns protocol and device result codes into fixed human-readable message text through two static
 * lookup tables. It also decides which exceptions from serial-port calls count as port I/O
 * failures. AlfaProtocolException builds its messages from GetMessage, and the serial adapter uses
 * IsSerialIoException to choose between wrapping an exception as SerialAdapterError and rethrowing
 * it unchanged.
 */
using System;
using System.IO.Ports;
using System.Collections.Generic;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
    internal static class Extensions
    {
        /// <summary>
        /// Uses the dictionary indexer, so a code outside the named members throws
        /// KeyNotFoundException. For example, a value of 0x10 cast to DeviceResultCodeEnum, which
        /// falls in the gap between NeedToCloseSession and FaltalError, has no entry.
        /// </summary>
        public static string GetMessage(this DeviceResultCodeEnum code)
        {
            return DeviceResultMessages[code];
        }

        public static string GetMessage(this AlfaProtocolResultCode code)
        {
            return AlfaProtocolResultMessages[code];
        }

        /// <summary>
        /// The is-checks also match derived types. ObjectDisposedException counts through
        /// InvalidOperationException, and ArgumentNullException and ArgumentOutOfRangeException
        /// count through ArgumentException.
        /// </summary>
        public static bool IsSerialIoException(this System.Exception e)
        {
            return (e is InvalidOperationException) ||
                (e is ArgumentException) ||
                (e is System.IO.IOException) ||
                (e is UnauthorizedAccessException) ||
                (e is TimeoutException);
        }

        /// <summary>
        /// Holds one entry for each of the 18 named device codes. A code added to the enum also
        /// needs an entry here, or GetMessage throws for it.
        /// </summary>
        private static readonly Dictionary<DeviceResultCodeEnum, string> DeviceResultMessages = new Dictionary<DeviceResultCodeEnum, string>()
        {
            { DeviceResultCodeEnum.NoError, "Команда выполнена без ошибок" },
            { DeviceResultCodeEnum.WrongDeviceState, "Функция невыполнима при данном статусе фискального регистратора" },
            { DeviceResultCodeEnum.WrongCommandCode, "В команде указан неверный номер функции" },
            { DeviceResultCodeEnum.WrongCommandFormatOrParam, "Некорректный формат или параметр команды" },
            { DeviceResultCodeEnum.BufferOverflow, "Переполнение буфера коммуникационного порта" },
            { DeviceResultCodeEnum.TimeoutByteTransfer, "Таймаут при передаче байта информации" },
            { DeviceResultCodeEnum.WrongPassword, "В протоколе указан неверный пароль" },
            { DeviceResultCodeEnum.WrongCrc, "Ошибка контрольной суммы в команде" },
            { DeviceResultCodeEnum.PaperEnd, "Конец бумаги" },
            { DeviceResultCodeEnum.PrinterNotReady, "Принтер/дисплей не готов" },
            { DeviceResultCodeEnum.SessionOver24H, "Текущая смена открыта более 24 часов" },
            { DeviceResultCodeEnum.DatetimeMismatch, "Разница во времени, внутренних часов и указанной в команде начала работы, больше 8 минут" },
            { DeviceResultCodeEnum.DatetimeLessThanLast, "Вводимая дата более ранняя, чем дата последней фискальной операции" },
            { DeviceResultCodeEnum.WrongFiscalPass, "Неверный пароль доступа к ФП" },
            { DeviceResultCodeEnum.NegativeResult, "Отрицательный результат" },
            { DeviceResultCodeEnum.NeedToCloseSession, "Для выполнения команды необходимо закрыть смену" },
            { DeviceResultCodeEnum.FaltalError, "Фатальная ошибка" },
            { DeviceResultCodeEnum.FiscalMemmoryEnd, "Нет свободного места в фискальной памяти" }
        };

        /// <summary>
        /// Holds one entry for each of the 11 named driver codes, in a different order from the
        /// enum. Order does not matter for lookup.
        /// </summary>
        private static readonly Dictionary<AlfaProtocolResultCode, string> AlfaProtocolResultMessages = new Dictionary<AlfaProtocolResultCode, string>()
        {
            { AlfaProtocolResultCode.NoError, "Команда выполнена без ошибок" },
            { AlfaProtocolResultCode.WrongResponseCrc, "Ошибка контрольной суммы в ответе" },
            { AlfaProtocolResultCode.Nack, "Нет связи с ФР" },
            { AlfaProtocolResultCode.ConnectionError, "Ошибка соединения" },
            { AlfaProtocolResultCode.SerialAdapterError, "Ошибка серийного порта" },
            { AlfaProtocolResultCode.DataParseException, "Ошибка при разборе полученных параметров" },
            { AlfaProtocolResultCode.UnknownCommandCode, "Неизвестная команда" },
            { AlfaProtocolResultCode.UnknownExceptionCode, "Неизвестная ошибка" },
            { AlfaProtocolResultCode.InvalidParametersCount, "Некорректное количество параметров" },
            { AlfaProtocolResultCode.Timeout, "Истекло время ожидания ответа" },
            { AlfaProtocolResultCode.WrongResponse, "Некорректный результат выполнения команды" }
        };
    }
}
