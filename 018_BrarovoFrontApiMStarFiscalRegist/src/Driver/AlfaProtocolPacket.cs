using System;
using System.Text;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
    /// <summary>
    /// Base of every frame in the protocol. All text is encoded in code page 866, so Cyrillic
    /// characters take one byte each.
    /// </summary>
    public abstract class AlfaProtocolPacket
    {
        public AlfaProtocolCommand Command;
        public int PacketId;

        public static readonly Encoding AlfaProtocolEncoding = Encoding.GetEncoding(866);

        /// <summary>
        /// Символ, имеет смысл только в режиме эмуляции порта. Начало передачи данных
        /// </summary>
        protected const byte Stx = 0x02;
        /// <summary>
        ///Символ, имеет смысл только в режиме эмуляции порта. Конец передачи данных.
        /// </summary>
        protected const byte Etx = 0x03;
        /// <summary>
        /// Разделитель полей данных.
        /// </summary>
        protected const byte DataDelimiter = 0x1C;
        /// <summary>
        /// The names the other driver files use for the field separator, STX, ETX and the
        /// acknowledge byte.
        /// </summary>
        protected const byte FieldSeparator = DataDelimiter;
        protected const byte StartCharacter = Stx;
        protected const byte EndCharacter = Etx;
        protected const byte CommandAck = (byte)AlfaProtocolPingPacket.CmdAck;
        /// <summary>
        /// Максимальная длина имени оператора.
        /// </summary>
        protected const int OperatorNameLength = 23;

        public enum DocumentTypeEnum
        {
            DocumentClosed = 0,
            ServiceDocument = 1,
            Income = 2,
            IncomeReturn = 3,
            PayIn = 4,
            PayOut = 5,
            Outgo = 6,
            OutgoReturn = 7,
            Correction = 8,
            /// <summary>
            /// The names the register code uses: no open document, a sale and a sale return.
            /// </summary>
            NoDocument = DocumentClosed,
            Default = DocumentClosed,
            Sale = Income,
            SaleReturn = IncomeReturn
        }
        /// <summary>
        /// Тип коррекции: самостоятельно или по предписанию.
        /// </summary>
        public enum CorrectionTypeEnum
        {
            ByPredefinedChequeReason = 0,
            ByDocument = 1
        }
        public enum AlfaProtocolCommand : byte
        {
            System = 0x00,
            GetSessionTotals = 0x01,
            GetInfo = 0x02,
            GetReceiptData = 0x03,
            PrintingDeviceState = 0x04,
            FlagsState = 0x05,
            StartWork = 0x10,
            ReadSettings = 0x11,
            WriteSettings = 0x12,
            ReadDateTime = 0x13,
            PrintXReport = 0x20,
            PrintZReport = 0x21,
            OpenDocument = 0x30,
            CloseDocument = 0x31,
            CancelDocument = 0x32,
            PrintText = 0x40,
            PrintBarcode = 0x41,
            AddItem = 0x42,
            Subtotal = 0x44,
            Payment = 0x47,
            PayInOut = 0x48,
            ExternalPayment = 0x49,
            CheckSubtotal = 0x52,
            OpenSession = 0x54,
            PrintQr = 0x55,
            OpenDrawer = 0x80,
            GetFnState = 0xB0,
            /// <summary>
            /// Shares code 0xB0 with GetFnState, so the two names are interchangeable when a value
            /// is converted back to the enum.
            /// </summary>
            GetFnExchangeStatus = GetFnState,
            SetBuyerAddress = 0xB8,
            Correction = 0xB9,
            SetAdditionalAttributes = 0xBD,
            SetTaxation = 0xBF
        }
        /// <summary>
        /// Single-byte control codes that are sent outside the framed format.
        /// </summary>
        protected enum AlfaProtocolPingPacket : byte
        {
            CmdEnq = 0x05,
            CmdAck = 0x06
        }

        protected AlfaProtocolPacket()
        {
            
        }

        protected AlfaProtocolPacket(AlfaProtocolCommand command, int packetId)
        {
            Command = command;
            PacketId = packetId;
        }

        /// <summary>
        /// XORs every byte except the first (STX), ETX included, and returns the result as two
        /// uppercase hex ASCII characters. For example, the bytes 0x41, 0x42 and 0x03 give 0x00 and
        /// then "00".
        /// </summary>
        protected static byte[] GetCrc(byte[] req)
        {
            byte xor = 0;
            for (var i = 1; i < req.Length; i++)
                xor ^= req[i];
            return xor.ToString("X2").ToUpper().GetBytes();
        }
    }
}
