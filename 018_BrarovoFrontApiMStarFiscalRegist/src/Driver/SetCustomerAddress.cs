/*
 * Sends the customer address as the single field of the SetBuyerAddress command, with a trailing
 * separator.
 */
using System.IO;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
    public class SetCustomerAddress : AlfaProtocolSendPacket
    {
        public string CustomerAddress;

        /// <summary>
        /// A null address is stored as an empty string, so SerializeData encodes an empty field.
        /// </summary>
        public SetCustomerAddress(string password, int packetId, string customerAddress)
            : base(AlfaProtocolPacket.AlfaProtocolCommand.SetBuyerAddress, password, packetId)
        {
            CustomerAddress = customerAddress ?? "";
        }

        protected override byte[] SerializeData()
        {
            using (var memoryStream = new MemoryStream())
            {
                memoryStream.Append(CustomerAddress.GetBytes());
                memoryStream.Append(FieldSeparator);

                return memoryStream.ToArray();
            }
        }
    }
}
