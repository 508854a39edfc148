/*
 * Sends the OpenSession command with the operator name as its only field.
 */
using System.IO;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
    public class OpenSession : AlfaProtocolSendPacket
    {
        private string operatorName;
        public string OperatorName
        {
            // Names longer than 23 characters are cut: a 30-character name is read, and sent, as
            // its first 23 characters.
            get { return operatorName.Length < 23 ? operatorName : operatorName.Substring(0, 23); }
            set { operatorName = value; }
        }

        /// <summary>
        /// Null becomes an empty name, so the getter's Length call has a string to work on.
        /// </summary>
        public OpenSession(string password, int packetId, string operatorName) :
            base(AlfaProtocolPacket.AlfaProtocolCommand.OpenSession, password, packetId)
        {
            OperatorName = operatorName ?? "";
        }

        protected override byte[] SerializeData()
        {
            using (var memoryStream = new MemoryStream())
            {
                memoryStream.Append(OperatorName.GetBytes());
                memoryStream.Append(FieldSeparator);

                return memoryStream.ToArray();
            }
        }
    }
}
