/*
 * Reads the reply to a CloseDocument request: exactly two separated fields, stored as strings in
 * Reserved1 and Reserved2.
 */
using System.Linq;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
    public class CloseDocumentResult : AlfaProtocolRespPacket
    {
        public string Reserved1 { get; private set; }
        public string Reserved2 { get; private set; }

        protected override void DeserializeData(byte[] data, AlfaProtocolSendPacket packet)
        {
            base.DeserializeData(data, packet);

            // Replies to any other request leave both properties null. A field count other than
            // two throws InvalidParametersCount.
            if (!(packet is CloseDocument)) { return; }

            var dataList = data.Separate(AlfaProtocolPacket.FieldSeparator);
            if (dataList.Count() != 2) { throw new AlfaProtocolException(AlfaProtocolResultCode.InvalidParametersCount); }

            Reserved1 = dataList[0].GetStringValue();
            Reserved2 = dataList[1].GetStringValue();
        }
    }
}
