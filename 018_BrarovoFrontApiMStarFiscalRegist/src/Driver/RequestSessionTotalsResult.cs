/*
 * Reads the reply to a RequestSessionTotals request into two lists, one for counts and one for
 * sums. The first field echoes the request code into RequestedNumber. The request's own
 * RequestNumber decides how many fields must follow and which list receives them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
    /// <summary>
    /// Ответ при запросе сумм по коду запрашиваемых данных за сессию
    /// </summary>
    public class RequestSessionTotalsResult : AlfaProtocolRespPacket
    {
        /// <summary>
        /// Both lists are created inside DeserializeData, so they stay null when the base parser
        /// does not call it, that is, for an error result or an empty payload.
        /// </summary>
        public List<int> IntValues { get; private set; }
        public List<decimal> DecimalValues { get; private set; }

        protected override void DeserializeData(byte[] data, AlfaProtocolSendPacket packet)
        {
            base.DeserializeData(data, packet);

            // The lists are created before the request-type check, so a reply to another request
            // type leaves two empty lists rather than null ones.
            IntValues = new List<int>();
            DecimalValues = new List<decimal>();

            var requestCommand = packet as RequestSessionTotals;
            if (requestCommand == null) { return; }

            var dataList = data.Separate(AlfaProtocolPacket.FieldSeparator);
            if (!dataList.Any()) { throw new AlfaProtocolException(AlfaProtocolResultCode.InvalidParametersCount); }

            RequestSessionTotals.RequestDataEnum requestedNum;
            // A failed parse logs a warning and leaves RequestedNumber unchanged.
            if (Enum.TryParse(((int)dataList[0].GetIntValue()).ToString(CultureInfo.InvariantCulture), out requestedNum))
                RequestedNumber = requestedNum;
            else
                PluginContext.Log.WarnFormat("AlfaProtocol parse enum fail: {0}", typeof(RequestSessionTotals.RequestDataEnum));

            // Any field count other than the one required for the code throws
            // InvalidParametersCount. An unlisted code leaves both lists empty.
            switch (requestCommand.RequestNumber)
            {
                // One count follows the code, two fields in all.
                case RequestSessionTotals.RequestDataEnum.SessionNumber:
                case RequestSessionTotals.RequestDataEnum.NextReceiptNumber:
                {
                    if (dataList.Count() != 2) { throw new AlfaProtocolException(AlfaProtocolResultCode.InvalidParametersCount); }

                    IntValues.Add(dataList[1].GetIntValue());
                }
                break;

                // Five sums follow the code, six fields in total. All four codes use this layout.
                case RequestSessionTotals.RequestDataEnum.TotalSumsByPayment:
                case RequestSessionTotals.RequestDataEnum.TotalReturnSumsByPayment:
                case RequestSessionTotals.RequestDataEnum.OutgoTotalSumsByPayment:
                case RequestSessionTotals.RequestDataEnum.OutgoReturnTotalSumsByPayment:
                {
                    if (dataList.Count() != 6) { throw new AlfaProtocolException(AlfaProtocolResultCode.InvalidParametersCount); }

                    DecimalValues.AddRange(dataList.Skip(1).ToList().GetDecimalValues(5));
                }
                break;

                // Seven counts follow the code, eight fields with the code included.
                case RequestSessionTotals.RequestDataEnum.ReceiptCountByOperationTypes:
                {
                    if (dataList.Count() != 8) { throw new AlfaProtocolException(AlfaProtocolResultCode.InvalidParametersCount); }

                    IntValues.AddRange(dataList.Skip(1).ToList().GetIntValues(7));
                }
                break;

                // Three sums follow the code, four fields in all.
                case RequestSessionTotals.RequestDataEnum.ReceiptSums:
                {
                    if (dataList.Count() != 4) { throw new AlfaProtocolException(AlfaProtocolResultCode.InvalidParametersCount); }

                    DecimalValues.AddRange(dataList.Skip(1).ToList().GetDecimalValues(3));
                }
                break;

                // Six sums follow the code, seven fields in all, and all four codes share this
                // layout.
                case RequestSessionTotals.RequestDataEnum.IncomeSumsByTax:
                case RequestSessionTotals.RequestDataEnum.ReturnSumsByTax:
                case RequestSessionTotals.RequestDataEnum.OutgoSumsByTax:
                case RequestSessionTotals.RequestDataEnum.OutgoReturnSumsByTax:
                {
                    if (dataList.Count() != 7) { throw new AlfaProtocolException(AlfaProtocolResultCode.InvalidParametersCount); }

                    DecimalValues.AddRange(dataList.Skip(1).ToList().GetDecimalValues(6));
                }
                break;
            }
        }

        public RequestSessionTotals.RequestDataEnum RequestedNumber { get; private set; }
    }
}
