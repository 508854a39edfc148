/*
 * Sends the CheckSubtotal command with a single sum field.
 */
using System.IO;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
    public class CheckSubtotal : AlfaProtocolSendPacket
    {
        public decimal Sum;

        public CheckSubtotal(string password, int packetId, decimal sum) :
            base(AlfaProtocolPacket.AlfaProtocolCommand.CheckSubtotal, password, packetId)
        {
            Sum = sum;
        }

        /// <summary>
        /// The payload is only the sum followed by one FieldSeparator.
        /// </summary>
        protected override byte[] SerializeData()
        {
            using (var memoryStream = new MemoryStream())
            {
                memoryStream.Append(Sum.GetBytes());
                memoryStream.Append(FieldSeparator);

                return memoryStream.ToArray();
            }
        }
    }
}
