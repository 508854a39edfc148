/*
 * Reads a printer state value as a set of flags. It is filled only when the request was a
 * RequestFlagsState packet.
 */
using System;
using System.Linq;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
    /// <summary>
    /// Ответ на запрос состояния портов печатающего устройства
    /// </summary>
    public class PrintingDeviceStateResult : AlfaProtocolRespPacket
    {
        [Flags]
        public enum PrintingDeviceStateFlags
        {
            /// <summary>
            /// Ready is zero, meaning no bit is set. For example, 0x03 is PrinterNotReady plus
            /// NoPaper, and 0x80 alone is NoConnection.
            /// </summary>
            Ready = 0x00,
            PrinterNotReady = 0x01,
            NoPaper = 0x02,
            CapIsOpen = 0x04,
            CutterError = 0x08,
            NoConnection = 0x80
        }

        public PrintingDeviceStateFlags PrintingDeviceState { get; private set; }

        protected override void DeserializeData(byte[] data, AlfaProtocolSendPacket packet)
        {
            base.DeserializeData(data, packet);

            if (!(packet is RequestFlagsState)) { return; }

            // At least one field is required. Only the first is read, and extra fields are
            // ignored.
            var dataList = data.Separate(AlfaProtocolPacket.FieldSeparator);
            if (!dataList.Any()) { throw new AlfaProtocolException(AlfaProtocolResultCode.InvalidParametersCount); }

            PrintingDeviceState = (PrintingDeviceStateFlags)dataList[0].GetIntValue();
        }
    }
}
