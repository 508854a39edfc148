/*
 * An exception for a failed fiscal-register exchange that carries either a driver-side result code
 * or a device-reported result code, building its message from that code's fixed text plus optional
 * extra detail.
 */
using System;
using Brarovo.Front.Api.Exceptions;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
    [Serializable]
	internal sealed class AlfaProtocolException : DeviceException
    {
        private readonly AlfaProtocolResultCode driverCode;
        private readonly DeviceResultCodeEnum deviceCode;

        public AlfaProtocolException(AlfaProtocolResultCode code)
            : base(code.GetMessage())
        {
            this.driverCode = code;
        }

        public AlfaProtocolException(DeviceResultCodeEnum code)
            : base(code.GetMessage())
        {
            this.deviceCode = code;
        }

        public AlfaProtocolException(AlfaProtocolResultCode code, string message)
            : base(code.GetMessage() + Environment.NewLine + message)
        {
            this.driverCode = code;
        }

        public AlfaProtocolException(AlfaProtocolResultCode code, string message, params object[] args)
            : base(code.GetMessage() + Environment.NewLine + string.Format(message, args))
        {
            this.driverCode = code;
        }

        public override string ToString()
        {
            return GetMessage() + Environment.NewLine + base.ToString();
        }

        /// <summary>
        /// Each constructor sets one code and leaves the other at its default of zero, which is
        /// NoError in both enums. So a non-NoError device code wins, and otherwise the driver
        /// code's text is used.
        /// </summary>
        private string GetMessage()
        {
            return (deviceCode == DeviceResultCodeEnum.NoError) ? driverCode.GetMessage() : deviceCode.GetMessage();
        }
    }
}
