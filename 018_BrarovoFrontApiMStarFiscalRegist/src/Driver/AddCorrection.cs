/*
 * Builds the payload of a correction command. The constructor stores the operation type, five
 * payment sums, tax and correction codes, reason, date and document number, and SerializeData
 * writes them in a fixed order, each followed by FieldSeparator. The base AlfaProtocolSendPacket
 * gets the Correction command code, the password and the packet id, so callers supply only the
 * field values.
 */
using System;
using System.IO;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
    public class AddCorrection : AlfaProtocolSendPacket
    {
        public int OperationType;
        public decimal CashSum;
        public decimal CardSum;
        public decimal PrepaySum;
        public decimal CreditSum;
        public decimal OtherSum;
        public int TaxNumber;
        public int CorrectionType;
        public string CorrectionReason;
        public DateTime CorrectionDate;
        public string DocumentNumber;

        /// <summary>
        /// A null reason or document number becomes an empty string, so SerializeData can call
        /// GetBytes on both without a null check.
        /// </summary>
        public AddCorrection(string password, int packetId, int operationType, decimal cashSum, decimal cardSum,
                decimal prepaySum, decimal creditSum, decimal otherSum, int taxNumber, int correctionType,
                string correctionReason, DateTime correctionDate, string documentNumber) :
            base(AlfaProtocolPacket.AlfaProtocolCommand.Correction, password, packetId)
        {
            OperationType = operationType;
            CashSum = cashSum;
            CardSum = cardSum;
            PrepaySum = prepaySum;
            CreditSum = creditSum;
            OtherSum = otherSum;
            TaxNumber = taxNumber;
            CorrectionType = correctionType;
            CorrectionReason = correctionReason ?? "";
            CorrectionDate = correctionDate;
            DocumentNumber = documentNumber ?? "";
        }

        /// <summary>
        /// Wire order is operation type, then the cash, card, prepay, credit and other sums, tax
        /// number, correction type, reason, date and document number. Each of the eleven fields,
        /// the last included, ends with FieldSeparator, and reordering these lines changes which
        /// value the device reads as which.
        /// </summary>
        protected override byte[] SerializeData()
        {
            using (var memoryStream = new MemoryStream())
            {
                memoryStream.Append(OperationType.GetBytes());
                memoryStream.Append(FieldSeparator);
                memoryStream.Append(CashSum.GetBytes());
                memoryStream.Append(FieldSeparator);
                memoryStream.Append(CardSum.GetBytes());
                memoryStream.Append(FieldSeparator);
                memoryStream.Append(PrepaySum.GetBytes());
                memoryStream.Append(FieldSeparator);
                memoryStream.Append(CreditSum.GetBytes());
                memoryStream.Append(FieldSeparator);
                memoryStream.Append(OtherSum.GetBytes());
                memoryStream.Append(FieldSeparator);
                memoryStream.Append(TaxNumber.GetBytes());
                memoryStream.Append(FieldSeparator);
                memoryStream.Append(CorrectionType.GetBytes());
                memoryStream.Append(FieldSeparator);
                memoryStream.Append(CorrectionReason.GetBytes());
                memoryStream.Append(FieldSeparator);
                // The date uses GetDateBytes, while every other field here is encoded with
                // GetBytes.
                memoryStream.Append(CorrectionDate.GetDateBytes());
                memoryStream.Append(FieldSeparator);
                memoryStream.Append(DocumentNumber.GetBytes());
                memoryStream.Append(FieldSeparator);

                return memoryStream.ToArray();
            }
        }
    }
}
