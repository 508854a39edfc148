/*
 * Reads the reply to a RequestFlagsState request. It expects two fields: the first is a set of
 * mode flags, and the second is a packed value whose low four bits give the document type and
 * whose next four bits give the document state. Undefined document codes fall back to NoDocument
 * and DocumentClosed.
 */
using System;
using System.Globalization;
using System.Linq;
using static Brarovo.Front.Api.MStarFiscalRegister.Driver.AlfaProtocolPacket;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
    /// <summary>
    /// Ответ на запрос состояния флагов состояния и текущего состояния документа
    /// </summary>
    public class RequestFlagsStateResult : AlfaProtocolRespPacket
    {
        /// <summary>
        /// Bit flags can combine: 0x14 is SessionIsOpen together with FnInstalled.
        /// </summary>
        [Flags]
        public enum StateFlags
        {
            None = 0x00,   
            StartOfDayNotCalled = 0x01, // День не вскрыт
            NonFiscalMode = 0x02, // Нефискальный режим
            SessionIsOpen = 0x04, // Смена открыта
            SessionOver24H = 0x08, // Смена открыта больше 24 часов
            FnInstalled = 0x10, // ФН установлен
            ArchiveClosed = 0x20 // Архив ФН закрыт
        }

        public enum DocumentStateEnum
        {
            DocumentClosed = 0x00,
            CashDocumentIsOpen = 0x01,
            AddingPositions = 0x02,
            Payment = 0x03,
            DocumentCloseRequired = 0x04
        }

        public StateFlags State { get; private set; }
        public DocumentTypeEnum DocumentType { get; private set; }
        public DocumentStateEnum DocumentState { get; private set; }

        protected override void DeserializeData(byte[] data, AlfaProtocolSendPacket packet)
        {
            base.DeserializeData(data, packet);

            if (!(packet is RequestFlagsState)) { return; }

            var dataList = data.Separate(AlfaProtocolPacket.FieldSeparator);
            if (dataList.Count() != 2) { throw new AlfaProtocolException(AlfaProtocolResultCode.InvalidParametersCount); }

            StateFlags state;
            // The integer is turned into an invariant-culture string and parsed back into the
            // flags enum. If parsing fails, a warning is logged and State keeps its previous
            // value.
            if (Enum.TryParse(dataList[0].GetIntValue().ToString(CultureInfo.InvariantCulture), out state))
                State = state;
            else
                PluginContext.Log.WarnFormat("AlfaProtocol parse enum fail: {0}", typeof(StateFlags));

            var data1 = dataList[1].GetIntValue();
            // Example: 0x23 gives type 3 from the low nibble and state 2, AddingPositions, from
            // bits 4 to 7 shifted down.
            var docTypeInt = data1 & 15;
            var docStateInt = (data1 & 240) >> 4;
            DocumentType = Enum.IsDefined(typeof(DocumentTypeEnum), docTypeInt) ? (DocumentTypeEnum)docTypeInt : DocumentTypeEnum.NoDocument;
            DocumentState = Enum.IsDefined(typeof(DocumentStateEnum), docStateInt) ? (DocumentStateEnum)docStateInt : DocumentStateEnum.DocumentClosed;
        }
    }
}
