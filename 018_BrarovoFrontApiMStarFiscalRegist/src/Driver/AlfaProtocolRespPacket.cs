/*
 * Parses a device reply into a typed response packet. DeserializePacket checks framing, packet id
 * and CRC against the request that was sent. It decodes the command and result code from
 * two-character hex fields. It then either keeps the payload text as ErrorMessage or passes the
 * payload to the virtual DeserializeData, which subclasses override to read their own fields.
 */
using System;
using System.Linq;
using System.Text;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
    public class AlfaProtocolRespPacket : AlfaProtocolPacket
    {
        public DeviceResultCodeEnum ResultCode { get; private set; }
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Returns null for a reply that is too short, unframed or carrying another packet id. It
        /// throws AlfaProtocolException on a CRC mismatch or an unknown command code.
        /// </summary>
        public static TPacket DeserializePacket<TPacket>(ref byte[] recvBytes, AlfaProtocolSendPacket packet, int dataSize, bool extendedLog = false) where TPacket : AlfaProtocolRespPacket, new()
        {
            // An Enq request is answered by a single byte. Only CommandAck is accepted, and a
            // response is built with command System and NoError instead of being parsed.
            if ((packet is EnqCommand))
            {
                if (dataSize != 1) { return null; }

                if (recvBytes[0] != AlfaProtocolPacket.CommandAck)
                {
                    PluginContext.Log.WarnFormat("AlfaProtocol.DeserializePacket received EnqCommand response: {0}", ByteArrayToString(recvBytes, dataSize));
                    return null;
                }

                if (extendedLog)
                    PluginContext.Log.InfoFormat("AlfaProtocol.DeserializePacket received message: {0}", ByteArrayToString(recvBytes, dataSize));

                return new TPacket() { Command = AlfaProtocolCommand.System, ResultCode = DeviceResultCodeEnum.NoError };
            }

            if (dataSize < 9) { return null; }

            int startIndex = Array.IndexOf(recvBytes, StartCharacter);
            if (startIndex < 0) { return null; }

            int endIndex = Array.IndexOf(recvBytes, EndCharacter);
            if (endIndex < 0) { return null; }

            if (dataSize - startIndex < 9) { return null; }
            // The end character must be followed by exactly two bytes, which are the CRC checked
            // below.
            if (dataSize - endIndex != 3) { return null; }

            if (recvBytes[startIndex + 1] != packet.PacketId) { return null; }

            if (extendedLog)
                PluginContext.Log.InfoFormat("AlfaProtocol.DeserializePacket received message: {0}", ByteArrayToString(recvBytes, dataSize));

            // data spans from the start character through the end character: dataSize minus
            // startIndex minus the two CRC bytes. Its layout is [0] start, [1] packet id, [2..3]
            // command hex, [4..5] result hex, [6..length-2] payload, [length-1] end.
            var data = new byte[dataSize - (startIndex + 2)];
            Buffer.BlockCopy(recvBytes, startIndex, data, 0, data.Length);

            if (!GetCrc(data).SequenceEqual(new[] { recvBytes[endIndex + 1], recvBytes[endIndex + 2] }))
                throw new AlfaProtocolException(AlfaProtocolResultCode.WrongResponseCrc);

            AlfaProtocolCommand command;
            // The command hex text, e.g. "4A", becomes byte 74. The string "74" is then parsed
            // into the enum and must be a named member.
            if (!Enum.TryParse(Convert.ToByte(AlfaProtocolEncoding.GetString(new[] { data[2], data[3] }), 16).ToString(), out command) ||
                !Enum.IsDefined(typeof(AlfaProtocolCommand), (byte)command))
            {
                throw new AlfaProtocolException(AlfaProtocolResultCode.UnknownCommandCode);
            }

            var resp = new TPacket { Command = command, PacketId = data[1] };
            var resultCode = (DeviceResultCodeEnum)Convert.ToByte(AlfaProtocolEncoding.GetString(new[] { data[4], data[5] }), 16);
            resp.ResultCode = resultCode;

            // The payload excludes the seven framing bytes. An empty payload leaves ErrorMessage
            // null and DeserializeData uncalled.
            if (data.Length - 7 > 0)
            {
                var dataBytes = new byte[data.Length - 7];
                Buffer.BlockCopy(data, 6, dataBytes, 0, dataBytes.Length);
                var dataString = AlfaProtocolEncoding.GetString(dataBytes);

                if (resultCode != DeviceResultCodeEnum.NoError)
                    resp.ErrorMessage = dataString;
                else
                    resp.DeserializeData(dataBytes, packet);
            }

            return resp;
        }

        /// <summary>
        /// Builds a hex dump for logs from the first dataSize bytes, or from the whole array when
        /// dataSize is 0, as uppercase pairs: {0x02, 0x1F} gives "021F".
        /// </summary>
        private static string ByteArrayToString(byte[] ba, int dataSize = 0)
        {
            int size = ba.Length;
            if (dataSize != 0) size = dataSize;;
            var hex = new StringBuilder(size * 2);
            for (int i = 0; i < size; i++)
                hex.AppendFormat("{0:X2}", ba[i]);
            return hex.ToString();
        }

        /// <summary>
        /// The base does nothing. It is reached only for a NoError result with a non-empty payload.
        /// </summary>
        protected virtual void DeserializeData(byte[] data, AlfaProtocolSendPacket packet) { }
    }
}
