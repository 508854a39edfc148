/*
 * Reads the reply to a ReadSettings request: the first separated field becomes Value as a string.
 */
using System.Linq;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
    public class ReadSettingsResult : AlfaProtocolRespPacket
    {
        public string Value { get; private set; }

        protected override void DeserializeData(byte[] data, AlfaProtocolSendPacket packet)
        {
            base.DeserializeData(data, packet);

            if (!(packet is ReadSettings)) { return; }

            var dataList = data.Separate(AlfaProtocolPacket.FieldSeparator);
            // An empty field list throws InvalidParametersCount, and fields after the first are
            // ignored.
            if (!dataList.Any()) { throw new AlfaProtocolException(AlfaProtocolResultCode.InvalidParametersCount); }

            Value = dataList[0].GetStringValue();
        }
    }
}
