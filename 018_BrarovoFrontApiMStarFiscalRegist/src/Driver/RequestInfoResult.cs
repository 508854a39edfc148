/*
 * Reads the reply to a RequestInfo request. The first field echoes the requested code into
 * RequestNum. The switch on the request's own RequestNumber decides how many fields must be
 * present and which single property receives the value. Strings, integers, decimals and dates each
 * have their own property, and the ones not chosen keep their defaults.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
    /// <summary>
    /// Ответ на запрос информации о состоянии
    /// </summary>
    public class RequestInfoResult : AlfaProtocolRespPacket
    {
        public int IntValue { get; private set; }
        public decimal DecimalValue { get; private set; }
        public string StringValue { get; private set; }
        public DateTime DateTimeValue { get; private set; }


        protected override void DeserializeData(byte[] data, AlfaProtocolSendPacket packet)
        {
            base.DeserializeData(data, packet);

            var requestCommand = packet as RequestInfo;
            if (requestCommand == null) { return; }

            var dataList = data.Separate(AlfaProtocolPacket.FieldSeparator);
            // An empty reply throws before anything is read.
            if (!dataList.Any()) { throw new AlfaProtocolException(AlfaProtocolResultCode.InvalidParametersCount); }

            RequestInfo.RequestDataEnum requestedNum;
            // If the echoed code cannot be parsed, a warning is logged and RequestNum is left
            // unchanged.
            if (Enum.TryParse(((int)dataList[0].GetIntValue()).ToString(CultureInfo.InvariantCulture), out requestedNum))
                RequestNum = requestedNum;
            else
                PluginContext.Log.WarnFormat("AlfaProtocol parse enum fail: {0}", typeof(RequestSessionTotals.RequestDataEnum));

            // A request code not listed in any case leaves every value property at its default.
            switch (requestCommand.RequestNumber)
            {
                // These five codes expect exactly two fields, the echoed code and a string value.
                case RequestInfo.RequestDataEnum.SerialNumber:
                case RequestInfo.RequestDataEnum.Inn:
                case RequestInfo.RequestDataEnum.RegistrationNumber:
                case RequestInfo.RequestDataEnum.CurrentOperationalCounter:
                case RequestInfo.RequestDataEnum.LastErrorsDump:
                {
                    if (dataList.Count() != 2) { throw new AlfaProtocolException(AlfaProtocolResultCode.InvalidParametersCount); }

                    StringValue = dataList[1].GetStringValue();
                }
                break;

                // These five codes expect two fields, the echoed code and an integer.
                case RequestInfo.RequestDataEnum.Firmware:
                case RequestInfo.RequestDataEnum.NextDocumentNumber:
                case RequestInfo.RequestDataEnum.RegistrationSessionNumber:
                case RequestInfo.RequestDataEnum.NextXReportNumber:
                case RequestInfo.RequestDataEnum.FfdVersion:
                {
                    if (dataList.Count() != 2) { throw new AlfaProtocolException(AlfaProtocolResultCode.InvalidParametersCount); }

                    IntValue = dataList[1].GetIntValue();
                }
                break;

                // Two fields: the echoed code and a decimal amount.
                case RequestInfo.RequestDataEnum.CashInDrawer:
                case RequestInfo.RequestDataEnum.TotalCounter:
                {
                    if (dataList.Count() != 2) { throw new AlfaProtocolException(AlfaProtocolResultCode.InvalidParametersCount); }

                    DecimalValue = dataList[1].GetDecimalValue();
                }
                break;

                // Three fields are expected: code, date and time. The time is added to the date to
                // form one DateTime.
                case RequestInfo.RequestDataEnum.LastFiscalOperationDateTime:
                {
                    if (dataList.Count() != 3) { throw new AlfaProtocolException(AlfaProtocolResultCode.InvalidParametersCount); }

                    DateTimeValue = dataList[1].GetDateValue() + dataList[2].GetTimeValue();
                }
                break;

                // Only a date field is read here; no time value is added.
                case RequestInfo.RequestDataEnum.RegistrationDate:
                {
                    if (dataList.Count() != 2) { throw new AlfaProtocolException(AlfaProtocolResultCode.InvalidParametersCount); }

                    DateTimeValue = dataList[1].GetDateValue();
                }
                break;
            };
        }

        /// <summary>
        /// Holds the code the device echoed back, which can differ from the request's RequestNumber
        /// that drives the switch.
        /// </summary>
        public RequestInfo.RequestDataEnum RequestNum { get; private set; }
    }
}
