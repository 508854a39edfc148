/*
 * Builds the ExternalPayment payload: payment id, sum, additional text and total sum, written in
 * that order with a separator after each.
 */
using System.IO;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
    public class ExternalPayment : AlfaProtocolSendPacket
    {
        public int PaymentId;
        public decimal Sum;
        public string AdditionalText;
        public decimal TotalSum;

        /// <summary>
        /// A null additional text is stored as an empty string, so SerializeData has a string to
        /// encode.
        /// </summary>
        public ExternalPayment(string password, int packetId, int paymentId, decimal sum, string additionalText, decimal totalSum) :
            base(AlfaProtocolPacket.AlfaProtocolCommand.ExternalPayment, password, packetId)
        {
            PaymentId = paymentId;
            Sum = sum;
            AdditionalText = additionalText ?? "";
            TotalSum = totalSum;
        }

        protected override byte[] SerializeData()
        {
            using (var memoryStream = new MemoryStream())
            {
                memoryStream.Append(PaymentId.GetBytes());
                memoryStream.Append(FieldSeparator);
                memoryStream.Append(Sum.GetBytes());
                memoryStream.Append(FieldSeparator);
                memoryStream.Append(AdditionalText.GetBytes());
                memoryStream.Append(FieldSeparator);
                // Sum and TotalSum are separate fields: the payment's own amount goes second and
                // TotalSum goes last, after the text.
                memoryStream.Append(TotalSum.GetBytes());
                memoryStream.Append(FieldSeparator);

                return memoryStream.ToArray();
            }
        }
    }
}
