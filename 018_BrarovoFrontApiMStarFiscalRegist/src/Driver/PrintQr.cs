/*
 * Builds the PrintQr command payload: model, point size, correction and barcode text, each
 * followed by a separator.
 */
using System.IO;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
    public class PrintQr : AlfaProtocolSendPacket
    {
        /// <summary>
        /// Тип штрихода
        /// </summary>
        public enum QrTypeEnum
        {
            /// <summary>
            /// The codes jump from 6 to 72 and 73 for CODE93 and CODE128, so they cannot be treated
            /// as a dense range.
            /// </summary>
            UPCA = 0,
            UPCE = 1,
            EJAN13 = 2,
            EJAN8 = 3,
            Code39 = 4,
            ITF = 5,
            CODABAR = 6,
            CODE93 = 72,
            CODE128 = 73
        }

        public enum PrintModeEnum { NotPrint = 0, PrintTop = 1, PrintBottom = 2, PrintTopAndBottom = 3 }

        public int Model;
        public int PointSize;
        public int Correction;
        public string Barcode;

        /// <summary>
        /// Model has no constructor parameter and is fixed at 0. A null barcode becomes an empty
        /// string.
        /// </summary>
        public PrintQr(string password, int packetId, int pointSize, int correction, string barcode) :
            base(AlfaProtocolPacket.AlfaProtocolCommand.PrintQr, password, packetId)
        {
            Model = 0;
            PointSize = pointSize;
            Correction = correction;
            Barcode = barcode ?? "";
        }

        /// <summary>
        /// Wire order is model, point size, correction, barcode. Changing the order changes which
        /// field the device reads as which.
        /// </summary>
        protected override byte[] SerializeData()
        {
            using (var memoryStream = new MemoryStream())
            {
                memoryStream.Append(Model.GetBytes());
                memoryStream.Append(FieldSeparator);
                memoryStream.Append(PointSize.GetBytes());
                memoryStream.Append(FieldSeparator);
                memoryStream.Append(Correction.GetBytes());
                memoryStream.Append(FieldSeparator);
                memoryStream.Append(Barcode.GetBytes());
                memoryStream.Append(FieldSeparator);

                return memoryStream.ToArray();
            }
        }
    }
}
