using System;
using System.Collections.Generic;

namespace Brarovo.Front.Api.Data.Device.Results
{
	/// <summary>
	/// The register's counters after an operation.
	/// </summary>
	[Serializable]
	public sealed class CashRegisterResult
	{
		/// <param name="message">what the driver has to add, or null</param>
		/// <param name="dateTime">the register's clock, "yyyy-MM-dd HH:mm:ss"</param>
		public CashRegisterResult(decimal cashSum, decimal totalIncomeSum, int sessionNumber, string serialNumber,
			int billNumber, int documentNumber, string message, string dateTime)
		{
			CashSum = cashSum;
			TotalIncomeSum = totalIncomeSum;
			SessionNumber = sessionNumber;
			SerialNumber = serialNumber;
			BillNumber = billNumber;
			DocumentNumber = documentNumber;
			Message = message;
			DateTime = dateTime;
		}

		public decimal CashSum { get; }
		public decimal TotalIncomeSum { get; }
		public int SessionNumber { get; }
		public string SerialNumber { get; }
		public int BillNumber { get; }
		public int DocumentNumber { get; }
		public string Message { get; }
		public string DateTime { get; }
	}

	/// <summary>
	/// The status fields the host asked for (see <see cref="CashRegisterStatusField"/>).
	/// </summary>
	[Serializable]
	public sealed class CashRegisterStatus
	{
		/// <summary>
		/// 0 closed, 1 open, 2 open for more than 24 hours.
		/// </summary>
		public int SessionStatus { get; set; }
		public int FnResponseCode { get; set; }
		public int OfdBufferedDocuments { get; set; }
		public string OfdKkmRegistrationNumber { get; set; }
		public string OfdTaxpayerIdNumber { get; set; }
	}

	public enum CashRegisterStatusField
	{
		SessionStatus,
		FnResponseCode,
		OfdBufferedDocuments,
		OfdKkmRegistrationNumber,
		OfdTaxpayerIdNumber
	}

	/// <summary>
	/// What the driver can do, for the host's printing.
	/// </summary>
	[Serializable]
	public sealed class CashRegisterDriverParameters
	{
		public bool CanPrintText { get; set; }
		public bool CanPrintBarcode { get; set; }
		public bool CanPrintQRCode { get; set; }
		public bool CanUseFontSizes { get; set; }
		public int Font0Width { get; set; }
		public int Font1Width { get; set; }
		public int Font2Width { get; set; }
		public bool IsCancellationSupported { get; set; }
		public bool ZeroCashOnClose { get; set; }
	}

	/// <summary>
	/// The direct commands a driver supports.
	/// </summary>
	[Serializable]
	public sealed class QueryInfoResult
	{
		public QueryInfoResult(List<SupportedCommand> supportedCommands, bool isDirectIoSupported)
		{
			SupportedCommands = supportedCommands;
			IsDirectIoSupported = isDirectIoSupported;
		}

		public List<SupportedCommand> SupportedCommands { get; }
		public bool IsDirectIoSupported { get; }
	}

	[Serializable]
	public sealed class SupportedCommand
	{
	}

	[Serializable]
	public sealed class DirectIoResult
	{
	}
}
