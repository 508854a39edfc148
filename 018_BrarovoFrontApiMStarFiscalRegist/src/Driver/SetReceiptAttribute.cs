/*
 * Builds the SetAdditionalAttributes payload: the numeric tag, then the attribute text, each
 * followed by a separator.
 */
using System.IO;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
    /// <summary>
    /// Устанавливает текст реквизита документов
    /// </summary>
    public class SetReceiptAttribute : AlfaProtocolSendPacket
    {
        /// <summary>
        /// The member values are sent as they are, so they must equal the tag numbers the device
        /// expects.
        /// </summary>
        public enum TagNumberEnum
        {
            AdditionalRequisit = 1191,
            ItemCategory = 1212,
            TransferType = 1214,
            Customer = 1227,
            CustomerTin = 1228
        }

        public TagNumberEnum TagNumber;
        public string AttributeValue;

        /// <summary>
        /// A null attribute text becomes an empty string.
        /// </summary>
        public SetReceiptAttribute(string password, int packetId, TagNumberEnum tagNumber, string attributeValue) :
            base(AlfaProtocolPacket.AlfaProtocolCommand.SetAdditionalAttributes, password, packetId)
        {
            TagNumber = tagNumber;
            AttributeValue = attributeValue ?? "";
        }

        protected override byte[] SerializeData()
        {
            using (var memoryStream = new MemoryStream())
            {
                // The tag goes out as its integer value, e.g. CustomerTin as 1228, not as its
                // name.
                memoryStream.Append(((int)TagNumber).GetBytes());
                memoryStream.Append(FieldSeparator);
                memoryStream.Append(AttributeValue.GetBytes());
                memoryStream.Append(FieldSeparator);

                return memoryStream.ToArray();
            }
        }
    }
}
