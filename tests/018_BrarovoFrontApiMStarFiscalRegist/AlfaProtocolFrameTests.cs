/*
 * Checks how the fiscal register driver frames requests and reads replies. Each test instance
 * first initializes a Host for the plugin. Bytes turns a space-separated hex string into bytes.
 * Reply builds a well-formed reply frame from a packet id, a command code and fields, so a test
 * can state a reply by its content.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Brarovo.Front.Api.Exceptions;
using Brarovo.Front.Api.MStarFiscalRegister;
using Brarovo.Front.Api.MStarFiscalRegister.Driver;
using FrontHost;
using Xunit;

namespace Tests.MStarFiscalRegister
{
    public class AlfaProtocolFrameTests
    {
        public AlfaProtocolFrameTests()
        {
            new Host(Path.GetTempPath()).Initialize(typeof(MStarAfpPlugin));
        }

        private static byte[] Bytes(string hex) => hex.Split(' ').Select(b => Convert.ToByte(b, 16)).ToArray();

        private static byte[] Reply(int id, string command, params string[] fields)
        {
            // The frame is STX (2), the id byte, the command, error code "00" and each field
            // followed by the 0x1C separator, then ETX (3).
            var frame = new[] { (byte)2, (byte)id }.Concat(Encoding.ASCII.GetBytes(command + "00" + string.Concat(fields.Select(f => f + "\x1C")))).Concat(new byte[] { 3 }).ToArray();
            // The checksum is the XOR of every byte after STX, written as two uppercase hex digits
            // and appended after ETX.
            return frame.Concat(Encoding.ASCII.GetBytes(frame.Skip(1).Aggregate(0, (x, b) => x ^ b).ToString("X2"))).ToArray();
        }

        [Fact]
        public void RequestFrameHoldsPaddedPasswordPacketIdHexCommandFieldsAndChecksum()
        {
            var frame = new RequestInfo("PI", 0x30, RequestInfo.RequestDataEnum.Firmware).SerializeBytes();
            // STX, "  PI", id, "02", "2", field separator, ETX, XOR of all after STX in hex ("06").
            Assert.Equal(Bytes("02 20 20 50 49 30 30 32 32 1C 03 30 36"), frame);
        }

        [Fact]
        public void ReplyIsReadOnlyWhenWholeForTheSamePacketIdAndWithItsChecksum()
        {
            var request = new RequestInfo("PIRI", 0x30, RequestInfo.RequestDataEnum.Firmware);
            // STX, id, "02", "00" (no error), "2", FS, "4521", FS, ETX, checksum "01".
            var reply = Bytes("02 30 30 32 30 30 32 1C 34 35 32 31 1C 03 30 31");
            // Passing one byte less than the reply's length yields null, because the reply is not
            // yet whole.
            Assert.Null(AlfaProtocolRespPacket.DeserializePacket<RequestInfoResult>(ref reply, request, reply.Length - 1));
            Assert.Equal(4521, AlfaProtocolRespPacket.DeserializePacket<RequestInfoResult>(ref reply, request, reply.Length).IntValue);
            var stale = new RequestInfo("PIRI", 0x31, RequestInfo.RequestDataEnum.Firmware);
            // A request with packet id 0x31 does not match the reply's id, so it also yields null.
            Assert.Null(AlfaProtocolRespPacket.DeserializePacket<RequestInfoResult>(ref reply, stale, reply.Length));

            // Changing the last checksum digit makes the check fail, which throws a
            // DeviceException.
            reply[reply.Length - 1] = (byte)'2';
            var error = Assert.ThrowsAny<DeviceException>(() => AlfaProtocolRespPacket.DeserializePacket<RequestInfoResult>(ref reply, request, reply.Length));
            Assert.StartsWith("Ошибка контрольной суммы", error.Message);

            var fn = Reply(0x31, "B0", "3", "0", "0", "1", "0", "050324", "150409", "9999078900001234", "42", "2", "1", "310126", "11", "1");
            var fnState = AlfaProtocolRespPacket.DeserializePacket<FnStateResult>(ref fn, new AlfaProtocolSendPacket(AlfaProtocolPacket.AlfaProtocolCommand.GetFnState, "PIRI", 0x31), fn.Length);
            Assert.Equal(FnStateResult.FnStateEnum.FiscalMode, fnState.FnState);
            // The date field 050324 and time field 150409 read as 5 March 2024, 15:04:09.
            Assert.Equal(new DateTime(2024, 3, 5, 15, 4, 9), fnState.LastDocumentDateTime);
            Assert.Equal(11, fnState.RegistrationCountLeft);
            var sum = Reply(0x32, "03", "150.50");
            // The 150.50 field parses to the decimal current receipt sum.
            Assert.Equal(150.50m, AlfaProtocolRespPacket.DeserializePacket<GetReceiptDataResult>(ref sum,
                new GetReceiptData("PIRI", 0x32, GetReceiptData.RequestData.CurrentReceiptCounters), sum.Length).CurrentReceiptSum);
        }
    }
}
