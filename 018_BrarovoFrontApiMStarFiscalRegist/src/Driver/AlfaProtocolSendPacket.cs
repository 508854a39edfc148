using System;
using System.IO;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
    /// <summary>
    /// Class, that represent base packet for send data to fiscal register with alfa bank protocol.
    /// </summary>
    public class AlfaProtocolSendPacket : AlfaProtocolPacket
    {
        /// <summary>
        /// The password of fiscal register.
        /// </summary>
        private string password;
        /// <summary>
        /// The frame always carries exactly four password characters. Shorter values are
        /// left-padded with spaces ("AB" becomes "  AB"), and longer ones are cut to their first
        /// four characters. A null password throws when it is read.
        /// </summary>
        public string Password
        {
            get
            {
                return password.Length < 4 ? password.PadLeft(4) : password.Substring(0, 4);
            }
            set
            {
                password = value;
            }
        }

        /// <param name="command"></param>
        /// <param name="password"></param>
        /// <param name="packetId"></param>
        public AlfaProtocolSendPacket(AlfaProtocolCommand command, string password, int packetId) : base(command, packetId)
        {
            Password = password;
        }

        /// <summary>
        /// Сериализовать часть команды с данными.
        /// </summary>
        protected virtual byte[] SerializeData()
        {
            return new byte[]
            {
            };
        }

        /// <summary>
        /// Сериализовать команду в байты.
        /// </summary>
        public virtual byte[] SerializeBytes()
        {
            using (var ms = new MemoryStream())
            {
                // STX
                ms.Append(AlfaProtocolPacket.Stx);

                // Пароль
                ms.Append(Password.GetBytes());

                // Номер пакета
                ms.Append((byte)PacketId);

                // Код команды
                ms.Append($"{(byte)Command:X2}".GetBytes());

                // данные команды
                var serData = SerializeData();
                if (serData.Length > 0)
                {
                    ms.Append(serData);
                }

                // ETX
                ms.Append(AlfaProtocolPacket.Etx);

                // контрольная сумма
                var r = ms.ToArray();
                // r already ends with ETX, so the checksum covers ETX but not STX.
                ms.Append(GetCrc(r));

                return ms.ToArray();
            }
        }
    }
	/// <summary>
	/// Команда, отправляемая для Начала загрузки драйвер
	/// </summary>
	public class EnqCommand : AlfaProtocolSendPacket
	{

		/// <summary>
		/// The password and packet id are passed on but never sent, because SerializeBytes is
		/// overridden.
		/// </summary>
		public EnqCommand(string password, int packetId) : base(AlfaProtocolCommand.System, password, packetId)
		{
			
		}

		/// <summary>
		/// Sends only the ENQ byte, with no STX, password, checksum or ETX.
		/// </summary>
		public override byte[] SerializeBytes()
		{
			return new byte[] { (byte)AlfaProtocolPingPacket.CmdEnq };
		}
	}

    /// <summary>
	/// Ответ, посылаемый фискальным принтером в ответ 
    /// </summary>
    public class AckResponse : AlfaProtocolRespPacket
	{
        public AckResponse() { }
	}

    /// <summary>
    /// Запрос на получение данных за смену. Команда 0x01.
    /// </summary>
    public class RequestSessionTotals : AlfaProtocolSendPacket
    {
        /// <summary>
        /// Номер запрашиваемой информации.
        /// </summary>
        public enum RequestDataEnum
        {
            /// <summary>
            /// Запрос на получение номера текущей смены.
            /// </summary>
            SessionNumber = 1,
            /// <summary>
            /// Запрос на получение номера следующего чека.
            /// </summary>
            NextReceiptNumber = 2,
            /// <summary>
            /// Запрос на получение общей суммы за смену по видам платежей.
            /// </summary>
            TotalSumsByPayment = 3,
            /// <summary>
            /// Запрос на получение общей суммы возврата за смену по видам платежей.
            /// </summary>
            TotalReturnSumsByPayment = 4,
            /// <summary>
            /// Запрос на получение количества чеков за смену по типам операций.
            /// </summary>
            ReceiptCountByOperationTypes = 5,
            /// <summary>
            /// Запрос на получение суммы за смену по типам операций.
            /// </summary>
            ReceiptSums = 6,
            /// <summary>
            /// Запрос на получение сумм налогов за смену по чекам прихода.
            /// </summary>
            IncomeSumsByTax = 7,
            /// <summary>
            /// Запрос на получение сумм возвратов по налогам за смену по чекам прихода.
            /// </summary>
            ReturnSumsByTax = 8,
            /// <summary>
            /// Запрос на получение общей суммы расхода за смену по видам платежей.
            /// </summary>
            OutgoTotalSumsByPayment = 9,
            /// <summary>
            /// Запрос на получение общей суммы возврата расхода за смену по видам платежей.
            /// </summary>
            OutgoReturnTotalSumsByPayment = 10,
            /// <summary>
            /// Запрос на получение сумм налогов за смену по чекам расхода.
            /// </summary>
            OutgoSumsByTax = 11,
            /// <summary>
            /// Запрос на получение сумм возвратов по налогам за смену по чекам расхода.
            /// </summary>
            OutgoReturnSumsByTax = 12
        }

        /// <summary>
        /// Код запрашиваемой информации.
        /// </summary>
        public RequestDataEnum RequestNumber { get; private set; }

        /// <summary>
        /// Создать новый запрос.
        /// </summary>
        /// <param name="password"></param>
        /// <param name="packetId"></param>
        /// <param name="request"></param>
        public RequestSessionTotals(string password, int packetId, RequestDataEnum request)
            : base(AlfaProtocolCommand.GetSessionTotals, password, packetId)
        {
            RequestNumber = request;
        }

        /// <summary>
        /// Each data field is followed by the 0x1C delimiter, the final field included.
        /// </summary>
        protected override byte[] SerializeData()
        {
            using (var ms = new MemoryStream())
            {
                ms.Append(((int)RequestNumber).GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                return ms.ToArray();
            }
        }
    }

    /// <summary>
    /// Запрос на получение информации. Команда 0x02.
    /// </summary>
    public class RequestInfo : AlfaProtocolSendPacket
    {
        /// <summary>
        /// Номер запрашиваемой информации.
        /// </summary>
        public enum RequestDataEnum
        {
            /// <summary>
            /// Запрос серийного номера ФР (32 символа).
            /// </summary>
            SerialNumber = 1,
            /// <summary>
            /// Запрос версии прошивки ФР (10 символов).
            /// </summary>
            Firmware = 2,
            /// <summary>
            /// Запрос ИНН (12 символов).
            /// </summary>
            Inn = 3,
            /// <summary>
            /// Запрос регистрационного номера ККТ (20 символов).
            /// </summary>
            RegistrationNumber = 4,
            /// <summary>
            /// Запрос даты и времени последней фискальной операции.
            /// </summary>
            LastFiscalOperationDateTime = 5,
            /// <summary>
            /// Запрос даты госрегистрации ККМ.
            /// </summary>
            RegistrationDate = 6,
            /// <summary>
            /// Запрос суммы наличности в денежном ящике.
            /// </summary>
            CashInDrawer = 7,
            /// <summary>
            /// Запрос следующего номера документа.
            /// </summary>
            NextDocumentNumber = 8,
            /// <summary>
            /// Запрос номера текущей смены.
            /// </summary>
            RegistrationSessionNumber = 9,
            /// <summary>
            /// Запрос следующего номера Х-отчета.
            /// </summary>
            NextXReportNumber = 10,
            /// <summary>
            /// Запрос операционного регистра за текущую смену.
            /// </summary>
            CurrentOperationalCounter = 11,
            /// <summary>
            /// Запрос общего операционного регистра.
            /// </summary>
            TotalCounter = 12,
            /// <summary>
            /// Запрос дампа кодов ошибок от последней команды.
            /// </summary>
            LastErrorsDump = 13,
            /// <summary>
            /// Запрос версии ФФД, с которой работает устройство.
            /// </summary>
            FfdVersion = 14
        }

        /// <summary>
        /// Номер запрашиваемой информации.
        /// </summary>
        public RequestDataEnum RequestNumber { get; private set; }

        /// <summary>
        /// Создать новый запрос.
        /// </summary>
        /// <param name="password"></param>
        /// <param name="packetId"></param>
        /// <param name="request"></param>
        public RequestInfo(string password, int packetId, RequestDataEnum request)
            : base(AlfaProtocolCommand.GetInfo, password, packetId)
        {
            RequestNumber = request;
        }

        protected override byte[] SerializeData()
        {
            using (var ms = new MemoryStream())
            {
                ms.Append(((int)RequestNumber).GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                return ms.ToArray();
            }
        }
    }

    /// <summary>
    /// Запрос на получение данных чека. Команда 0x03.
    /// </summary>
    public class GetReceiptData : AlfaProtocolSendPacket
    {
        /// <summary>
        /// Номер запрашиваемой информации.
        /// </summary>
        public enum RequestData
        {
            /// <summary>
            /// Текущие счетчики чека (продаж или возвратов, в зависимости от типа документа).
            /// </summary>
            CurrentReceiptCounters = 1,
            /// <summary>
            /// Данные последнего чека (продаж или возвратов, в зависимости от типа документа).
            /// </summary>
            LastReceiptData = 2
        }

        /// <summary>
        /// Код запрашиваемой информации.
        /// </summary>
        public RequestData RequestNumber { get; private set; }

        /// <summary>
        /// Создать новый запрос.
        /// </summary>
        /// <param name="password"></param>
        /// <param name="packetId"></param>
        /// <param name="request"></param>
        public GetReceiptData(string password, int packetId, RequestData request)
            : base(AlfaProtocolCommand.GetReceiptData, password, packetId)
        {
            RequestNumber = request;
        }

        protected override byte[] SerializeData()
        {
            using (var ms = new MemoryStream())
            {
                ms.Append(((int)RequestNumber).GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                return ms.ToArray();
            }
        }
    }

    /// <summary>
    /// Запрос состояния флагов ККТ. Команда 0x05.
    /// </summary>
    public class RequestFlagsState : AlfaProtocolSendPacket
    {
        public RequestFlagsState(string password, int packetId)
            : base(AlfaProtocolCommand.FlagsState, password, packetId)
        {
            
        }
    }

    /// <summary>
    /// Команда 0x20
    /// </summary>
    public class PrintXReport : AlfaProtocolSendPacket
    {
        /// <summary>
        /// Не более 23 символов. Если требуется нулевое имя – вставьте пробел.
        /// </summary>
        private string operatorName;
        public string OperatorName
        {
            get
            {
                // Names of 23 or more characters are cut to 23. A null value set after
                // construction throws here.
                return operatorName.Length < AlfaProtocolPacket.OperatorNameLength
                    ? operatorName
                    : operatorName.Substring(0, AlfaProtocolPacket.OperatorNameLength);
            }
            set
            {
                operatorName = value;
            }
        }

        /// <summary>
        /// A null operator name becomes empty.
        /// </summary>
        public PrintXReport(string password, int packetId, string operatorName)
            : base(AlfaProtocolCommand.PrintXReport, password, packetId)
        {
            OperatorName = operatorName ?? "";
        }

        protected override byte[] SerializeData()
        {
            using (var ms = new MemoryStream())
            {
                ms.Append(OperatorName.GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                return ms.ToArray();
            }
        }
    }

    /// <summary>
    /// Команда 0x21
    /// </summary>
    public class PrintZReport : AlfaProtocolSendPacket
    {
        /// <summary>
        /// Не более 23 символов. Если требуется нулевое имя – вставьте пробел.
        /// </summary>
        private string operatorName;
        public string OperatorName
        {
            get
            {
                return operatorName.Length < AlfaProtocolPacket.OperatorNameLength
                    ? operatorName
                    : operatorName.Substring(0, AlfaProtocolPacket.OperatorNameLength);
            }
            set
            {
                operatorName = value;
            }
        }

        public PrintZReport(string password, int packetId, string operatorName)
            : base(AlfaProtocolCommand.PrintZReport, password, packetId)
        {
            OperatorName = operatorName ?? "";
        }

        protected override byte[] SerializeData()
        {
            using (var ms = new MemoryStream())
            {
                ms.Append(OperatorName.GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                return ms.ToArray();
            }
        }
    }

    /// <summary>
    /// Начало работы с передачей текущих даты и времени. Команда 0x10.
    /// </summary>
    public class StartWork : AlfaProtocolSendPacket
    {
        /// <summary>
        /// Текущие датe и время, которые необходимо записать в ККМ.
        /// </summary>
        public DateTime CurrentDateTime { get; private set; }

        public StartWork(string password, int packetId)
            : base(AlfaProtocolCommand.StartWork, password, packetId)
        {
            CurrentDateTime = DateTime.Now;
        }

        protected override byte[] SerializeData()
        {
            using (var ms = new MemoryStream())
            {
                ms.Append(CurrentDateTime.GetDateBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                ms.Append(CurrentDateTime.GetTimeBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                return ms.ToArray();
            }
        }
    }

    /// <summary>
    /// Чтение данных из таблицы настроек. Команда 0x11.
    /// </summary>
    public class ReadSettings : AlfaProtocolSendPacket
    {
        /// <summary>
        /// Номер настройки.
        /// </summary>
        public int SettingNumber { get; private set; }
        /// <summary>
        /// Индекс настройки
        /// </summary>
        public int SettingIndex { get; private set; }

        /// <summary>
        /// Создать новый запрос.
        /// </summary>
        /// <param name="password"></param>
        /// <param name="packetId"></param>
        /// <param name="number"></param>
        /// <param name="index"></param>
        public ReadSettings(string password, int packetId, int number, int index)
            : base(AlfaProtocolCommand.ReadSettings, password, packetId)
        {
            SettingNumber = number;
            SettingIndex = index;
        }

        protected override byte[] SerializeData()
        {
            using (var ms = new MemoryStream())
            {
                ms.Append(SettingNumber.GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                ms.Append(SettingIndex.GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                return ms.ToArray();
            }
        }
    }

    /// <summary>
    /// Запись данных в таблицу настроек. Команда 0x12.
    /// </summary>
    public class WriteSettings : AlfaProtocolSendPacket
    {
        /// <summary>
        /// Номер или имя настройки. Разделитель = 1С.
        /// </summary>
        public int SettingNumber { get; private set; }
        /// <summary>
        /// Индекс настройки. Разделитель = 1С.
        /// </summary>
        public int SettingIndex { get; private set; }
        /// <summary>
        /// Значение, записываемое в таблицу настроек.
        /// </summary>
        public string Value { get; private set; }


        public WriteSettings(string password, int packetId, int number, int index, string value)
            : base(AlfaProtocolCommand.WriteSettings, password, packetId)
        {
            SettingNumber = number;
            SettingIndex = index;
            Value = value ?? "";
        }

        protected override byte[] SerializeData()
        {
            using (var ms = new MemoryStream())
            {
                ms.Append(SettingNumber.GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                ms.Append(SettingIndex.GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                ms.Append(Value.GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                return ms.ToArray();
            }
        }
    }

    /// <summary>
    /// Команда 0x30.
    /// </summary>
    public class OpenDocument : AlfaProtocolSendPacket
    {
        /// <summary>
        /// Тип документа.
        /// </summary>
        public DocumentTypeEnum DocumentType { get; private set; }

        /// <summary>
        /// Номер секции.
        /// </summary>
        public int SectionNumber { get; private set; }

        /// <summary>
        /// Не более 23 символов. Если требуется нулевое имя – вставьте пробел.
        /// </summary>
        private string operatorName;
        public string OperatorName
        {
            get
            {
                return operatorName.Length < AlfaProtocolPacket.OperatorNameLength
                    ? operatorName
                    : operatorName.Substring(0, AlfaProtocolPacket.OperatorNameLength);
            }
            set
            {
                operatorName = value;
            }
        }


        /// <summary>
        /// A null operator name is stored as empty. The 23-character limit is applied when the name
        /// is read.
        /// </summary>
        public OpenDocument(string password, int packetId, DocumentTypeEnum documentType, int sectionNumber, string operatorName)
            : base(AlfaProtocolCommand.OpenDocument, password, packetId)
        {
            DocumentType = documentType;
            SectionNumber = sectionNumber;
            OperatorName = operatorName ?? "";
        }

        protected override byte[] SerializeData()
        {
            using (var ms = new MemoryStream())
            {
                ms.Append(((int)DocumentType).GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                ms.Append(SectionNumber.GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                ms.Append(OperatorName.GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                // The second delimiter ends an extra, empty field after the operator name.
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                return ms.ToArray();
            }
        }
    }

    /// <summary>
    /// Завершить текущий документ. Команда 0x31.
    /// </summary>
    public class CloseDocument : AlfaProtocolSendPacket
    {
        /// <summary>
        /// При кассовом кассовом режиме печати (параметр таблицы настроек ККМ N11857 = 0)
        /// – резка чека. 0 – резать, 1 – не резать.
        /// </summary>
        public bool CutReceipt;
        /// <summary>
        /// Receipts are cut by default.
        /// </summary>
        public CloseDocument(string password, int packetId, bool cutReceipt = true)
            : base(AlfaProtocolCommand.CloseDocument, password, packetId)
        {
            CutReceipt = cutReceipt;
        }

        protected override byte[] SerializeData()
        {
            using (var ms = new MemoryStream())
            {
                // The device flag is inverted: 0 means cut and 1 means keep the receipt uncut.
                ms.Append((CutReceipt ? 0 : 1).GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                return ms.ToArray();
            }
        }
    }

    /// <summary>
    /// Печать текстового сообщения в чеке или на бумажной ленте слипа / чека. Команда 0x40.
    /// </summary>
    public class PrintText : AlfaProtocolSendPacket
    {
        /// <summary>
        /// Не более 48 символов. Каждый непустой поле данных передается с
        /// программной эмуляцией битовых атрибутов печати (Middle пропорциональный
        /// шрифт). Код 0x1F 0x28 0x45 задает выравнивание по левому краю, 0x1F
        /// 0x28 0x04 по правому краю, 0x1F 0x28 0x06 по центру. Если выравнивание
        /// не указано, то левое выравнивание.  Поле Text и его атрибут не должны
        /// быть пустыми.
        /// </summary>
        public string Text;
        [Flags]
        public enum AttributeFlags
        {
            /// <summary>
            /// Обычный шрифт.
            /// </summary>
            Default = 0,
            /// <summary>
            /// Широкий шрифт.
            /// </summary>
            Bold = 0x08,
            /// <summary>
            /// Большой шрифт.
            /// </summary>
            DoubleHeight = 0x010,
            /// <summary>
            /// Большой шрифт.
            /// </summary>
            DoubleWidth = 0x020,
            /// <summary>
            /// Подчеркнутый текст.
            /// </summary>
            Underline = 0x080,
            /// <summary>
            /// Шрифты 1 и 2 (24 символа в строке): двойная ширина, и двойная ширина с двойной высотой.
            /// </summary>
            Font1 = DoubleWidth,
            Font2 = DoubleWidth | DoubleHeight
        }
        public AttributeFlags Attributes;

        /// <summary>
        /// A null text is sent as an empty field.
        /// </summary>
        public PrintText(string password, int packetId, string text, AttributeFlags attributes)
            : base(AlfaProtocolCommand.PrintText, password, packetId)
        {
            Text = text ?? "";
            Attributes = attributes;
        }

        protected override byte[] SerializeData()
        {
            using (var ms = new MemoryStream())
            {
                ms.Append(Text.GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                // Attributes are sent as a decimal number of the combined flags; Bold | Underline
                // is 0x88, sent as "136".
                ms.Append(((int)Attributes).GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                return ms.ToArray();
            }
        }
    }

    /// <summary>
    /// Печать штриход. Команда 0x41.
    /// </summary>
    public class PrintBarcode : AlfaProtocolSendPacket
    {
        public enum PrintModeEnum
        {
            /// <summary>
            /// Без печати шрих кода и текста кода.
            /// </summary>
            NotPrint = 0,
            /// <summary>
            /// Вверху печатается штрих код, внизу его код в виде текста.
            /// </summary>
            PrintTop = 1,
            /// <summary>
            /// Вверху печатается код в виде текста, внизу штрих код.
            /// </summary>
            PrintBottom = 2,
            /// <summary>
            /// Вверху и внизу печатается штрих код. В принтерах БТП800 вверху
            /// печатается текст, внизу штрих код.
            /// </summary>
            PrintTopAndBottom = 3
        }
        public enum BarcodeTypeEnum
        {
            /// <summary>
            /// 12 цифр, контрольная сумма.
            /// </summary>
            UPCA = 0,
            /// <summary>
            /// 6 цифр, контрольная сумма.
            /// </summary>
            UPCE = 1,
            /// <summary>
            /// 13 цифр, контрольная сумма.
            /// </summary>
            EJAN13 = 2,
            /// <summary>
            /// 8 цифр, контрольная сумма.
            /// </summary>
            EJAN8 = 3,
            /// <summary>
            /// До 9 символов [0..9 A..Z], пробел, $, *, +, -, ., / (КС не используется).
            /// </summary>
            Code39 = 4,
            /// <summary>
            /// 2-45 цифр, КС не использ.
            /// </summary>
            ITF = 5,
            /// <summary>
            /// 0-9 A, B, C, D и $, +, -, ., / :, минимум 3 символа.
            /// </summary>
            CODABAR = 6,
            /// <summary>
            /// 2-62 symbols with data, ASCII, КС не использ.
            /// </summary>
            CODE93 = 0x48,
            /// <summary>
            /// 2-15 symbols with data, ASCII, КС не использ.
            /// </summary>
            CODE128 = 0x49
        }

        public PrintModeEnum PrintMode;
        public int Width;
        public int Height;
        public BarcodeTypeEnum BarcodeType;
        public string Barcode;

        /// <summary>
        /// A null barcode becomes an empty field. Width, height and type are sent as decimal
        /// numbers with no range checks.
        /// </summary>
        public PrintBarcode(string password, int packetId, 
            PrintModeEnum printMode, int width, int height, BarcodeTypeEnum barcodeType, string barcode)
            : base(AlfaProtocolCommand.PrintBarcode, password, packetId)
        {
            PrintMode = printMode;
            Width = width;
            Height = height;
            BarcodeType = barcodeType;
            Barcode = barcode ?? "";
        }

        protected override byte[] SerializeData()
        {
            using (var ms = new MemoryStream())
            {
                ms.Append(((int)PrintMode).GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                ms.Append(Width.GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                ms.Append(Height.GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                ms.Append(((int)BarcodeType).GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                ms.Append(Barcode.GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                return ms.ToArray();
            }
        }
    }

    /// <summary>
    /// Передача товарной позиции. Команда 0x42.
    /// </summary>
    public class AddItem : AlfaProtocolSendPacket
    {
        /// <summary>
        /// Не более 45 символов, допустимы пустые символы.
        /// </summary>
        public string Name;
        /// <summary>
        /// Не более 48 символов, допустимы пустые символы.
        /// </summary>
        public string Code;
        /// <summary>
        /// Количество с точностью до 3 цифр в дробной части (123456.123).
        /// </summary>
        public decimal Quantity;
        /// <summary>
        /// Цена за штуку с копейками. До 256 штук за чек. До 7 цифр в целой части
        /// (123456.78). Может принимать отрицательные значения (- 9999999.99).
        /// </summary>
        public decimal Price;
        /// <summary>
        /// Номер налога – по таблице 1.
        /// (4.67)
        /// </summary>
        public int TaxId;
        /// <summary>
        /// Не более 36 символов, допустимы пустые символы.
        /// </summary>
        public string Number;
        /// <summary>
        /// 0 – секция по умолчанию, 1-20 – фиксированная секция
        /// </summary>
        public int Section;

        /// <summary>
        /// Null string arguments become empty. The code, the number and section 0 can be left out,
        /// but their delimiters are still written.
        /// </summary>
        public AddItem(string password, int packetId,
            string name, decimal quantity, decimal price, int taxNumber, string code = "", string number = "", int section = 0)
            : base(AlfaProtocolCommand.AddItem, password, packetId)
        {
            Name = name ?? "";
            Code = code ?? "";
            Quantity = quantity;
            Price = price;
            TaxId = taxNumber;
            Number = number ?? "";
            Section = section;
        }

        /// <summary>
        /// Every field keeps its delimiter even when empty, so the device still finds quantity,
        /// price and tax at fixed positions.
        /// </summary>
        protected override byte[] SerializeData()
        {
            using (var ms = new MemoryStream())
            {
                ms.Append(Name.GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                // A whitespace-only code is sent as an empty field.
                if (!string.IsNullOrWhiteSpace(Code))
                {
                    ms.Append(Code.GetBytes());
                }
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                ms.Append(Quantity.GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                ms.Append(Price.GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                ms.Append(TaxId.GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                if (!string.IsNullOrWhiteSpace(Number))
                {
                    ms.Append(Number.GetBytes());
                }
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                // Section 0 is sent as an empty field, which leaves the choice of section to the
                // device.
                if (Section != 0)
                {
                    ms.Append(Section.GetBytes());
                }
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                return ms.ToArray();
            }
        }
    }

    /// <summary>
    /// Передача типа оплаты. Команда 0x47.
    /// </summary>
    public class Payment : AlfaProtocolSendPacket
    {
        /// <summary>
        /// Тип оплаты из таблицы типов оплат (0..15). См. также вспомогательный
        /// документ «Ответы ФР» (АБСТ.425611.АТО2127-1.11)
        /// </summary>
        public int PaymentId;
        /// <summary>
        /// Сумма оплаты. По умолчанию равна итогу чека.
        /// </summary>
        public decimal Sum;
        /// <summary>
        /// Не более 48 символов, допустимы пустые символы.
        /// </summary>
        public string AdditionalText;

        /// <summary>
        /// The sum is sent as given and is not checked against the receipt total. A null additional
        /// text becomes empty.
        /// </summary>
        public Payment(string password, int packetId,
            int paymentId, decimal sum, string additionalText)
            : base(AlfaProtocolCommand.Payment, password, packetId)
        {
            PaymentId = paymentId;
            Sum = sum;
            AdditionalText = additionalText ?? "";
        }

        protected override byte[] SerializeData()
        {
            using (var ms = new MemoryStream())
            {
                ms.Append(PaymentId.GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                ms.Append(Sum.GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                ms.Append(AdditionalText.GetBytes());
                ms.Append(AlfaProtocolPacket.DataDelimiter);

                return ms.ToArray();
            }
        }
    }
}
