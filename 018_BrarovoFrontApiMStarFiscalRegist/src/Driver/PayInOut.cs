/*
 * Builds the PayInOut payload: a money name and a sum, in that order, each followed by
 * FieldSeparator.
 */
using System.IO;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
    public class PayInOut : AlfaProtocolSendPacket
    {
        public string MoneyName;
        public decimal Sum;

        /// <summary>
        /// A null money name is replaced by an empty string before it is encoded.
        /// </summary>
        public PayInOut(string password, int packetId, string moneyName, decimal sum) :
            base(AlfaProtocolPacket.AlfaProtocolCommand.PayInOut, password, packetId)
        {
            MoneyName = moneyName ?? "";
            Sum = sum;
        }

        protected override byte[] SerializeData()
        {
            using (var memoryStream = new MemoryStream())
            {
                memoryStream.Append(MoneyName.GetBytes());
                memoryStream.Append(FieldSeparator);
                // The sum is written as given; its sign and range are not checked here.
                memoryStream.Append(Sum.GetBytes());
                memoryStream.Append(FieldSeparator);

                return memoryStream.ToArray();
            }
        }
    }
}
