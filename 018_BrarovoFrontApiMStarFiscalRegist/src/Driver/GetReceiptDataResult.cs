/*
 * Reads the reply to a GetReceiptData request. Which properties are filled depends on the
 * RequestNumber the request carried, not on anything in the reply itself.
 */
using System.Linq;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
    /// <summary>
    /// Ответ на запрос данных накопительного состояния документа
    /// </summary>
    public class GetReceiptDataResult : AlfaProtocolRespPacket
    {
        /// <summary>
        /// Numeric receipt type codes as the device reports them. Values 4 and 5 have no member.
        /// </summary>
        public enum ReceiptTypeEnum
        {
            ReceiptCancelled = 0,
            ServiceDocument = 1,
            Income = 2,
            IncomeReturn = 3,
            Outgo = 6,
            OutgoReturn = 7
        }

        public decimal CurrentReceiptSum { get; private set; }
        public ReceiptTypeEnum LastReceiptType { get; private set; }
        public decimal LastReceiptSum { get; private set; }

        protected override void DeserializeData(byte[] data, AlfaProtocolSendPacket packet)
        {
            base.DeserializeData(data, packet);

            var requestCommand = packet as GetReceiptData;
            if (requestCommand == null) { return; }

            var dataList = data.Separate(AlfaProtocolPacket.FieldSeparator);

            // CurrentReceiptCounters expects one field, the current receipt sum, and
            // LastReceiptData expects two, type then sum. A wrong count throws
            // InvalidParametersCount. Any other request number leaves all properties at their
            // defaults.
            switch (requestCommand.RequestNumber)
            {
                case GetReceiptData.RequestData.CurrentReceiptCounters:
                {
                    if (dataList.Count() != 1) { throw new AlfaProtocolException(AlfaProtocolResultCode.InvalidParametersCount); }

                    CurrentReceiptSum = dataList[0].GetDecimalValue();
                }
                break;

                case GetReceiptData.RequestData.LastReceiptData:
                {
                    if (dataList.Count() != 2) { throw new AlfaProtocolException(AlfaProtocolResultCode.InvalidParametersCount); }

                    // The cast does not validate, so a code such as 4 is stored as an unnamed enum
                    // value.
                    LastReceiptType = (ReceiptTypeEnum) dataList[0].GetIntValue();
                    LastReceiptSum = dataList[1].GetDecimalValue();
                }
                break;
            }
        }
    }
}
