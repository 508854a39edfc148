using System;
using System.Collections.Generic;

namespace Brarovo.Front.Api.Data.Device.Tasks
{
	/// <summary>
	/// A fiscal cheque to print: sales, payments and the buyer's data.
	/// </summary>
	[Serializable]
	public sealed class ChequeTask
	{
		public List<ChequeSale> Sales { get; set; } = new List<ChequeSale>();
		public List<ChequeCardPayment> CardPayments { get; set; } = new List<ChequeCardPayment>();
		public decimal CashPayment { get; set; }
		public decimal PrepaymentSum { get; set; }
		public decimal CreditSum { get; set; }
		public decimal ConsiderationSum { get; set; }
		public decimal? DiscountSum { get; set; }

		/// <summary>
		/// The sum the cheque's total is rounded down by.
		/// </summary>
		public decimal RoundSum { get; set; }

		public decimal ResultSum { get; set; }
		public bool IsRefund { get; set; }
		public bool IsCancellation { get; set; }
		public TaxationSystem TaxationSystem { get; set; }
		public string CashierName { get; set; }
		public string OfdEmail { get; set; }
		public string OfdPhoneNumber { get; set; }
		public string SettlementAddress { get; set; }
		public string SettlementPlace { get; set; }
		public string CustomerName { get; set; }
		public string CustomerTin { get; set; }
		public string TextBeforeCheque { get; set; }
		public string TextAfterCheque { get; set; }
		public int TableNumber { get; set; }
		public string TableNumberLocalized { get; set; }
		public int OrderNumber { get; set; }
	}

	[Serializable]
	public sealed class ChequeSale
	{
		public string Name { get; set; }
		public decimal? Amount { get; set; }
		public decimal? Price { get; set; }
		public decimal? Sum { get; set; }
		public int Section { get; set; }
		public string Comment { get; set; }

		/// <summary>
		/// The register's VAT code; when empty, the rate is found by <see cref="Vat"/> and <see cref="IsTaxable"/>.
		/// </summary>
		public string TaxId { get; set; }

		public decimal? Vat { get; set; }
		public bool IsTaxable { get; set; }
		public string ItemCategory { get; set; }
		public ChequeTransferType TransferType { get; set; }
		public ChequeContractor Contractor { get; set; }
	}

	/// <summary>
	/// The agent or supplier a sale is made for.
	/// </summary>
	[Serializable]
	public sealed class ChequeContractor
	{
		public string PhoneNumber { get; set; }
	}

	public enum ChequeTransferType
	{
		WorkPayment,
		PaymentAgentService,
		PaymentAgentPurchase,
		PaymentAgentOther,
		PaymentAgentToQueen,
		ReceivedByAgent,
		PaymentByAgent
	}

	/// <summary>
	/// A non-cash payment of a cheque.
	/// </summary>
	[Serializable]
	public sealed class ChequeCardPayment
	{
		public decimal Sum { get; set; }
		public string Comment { get; set; }

		/// <summary>
		/// Pay with the register's default card payment type rather than <see cref="PaymentRegisterId"/>.
		/// </summary>
		public bool IsDefaultNonCash { get; set; }

		public string PaymentRegisterId { get; set; }
	}

	public enum TaxationSystem
	{
		Osno,
		Usn,
		UsnMinusCosts,
		Envd,
		Esnd,
		Patent
	}

	/// <summary>
	/// A correction cheque for sums the register missed.
	/// </summary>
	[Serializable]
	public sealed class CorrectionTask
	{
		public CorrectionDocumentType DocumentType { get; set; }
		public CorrectionReasonEnum CorrectionReason { get; set; }
		public string DocumentName { get; set; }
		public string DocumentNumber { get; set; }
		public TaxationSystem TaxationSystem { get; set; }
		public string CashierName { get; set; }
		public decimal CashSum { get; set; }
		public decimal NonCashSum { get; set; }
		public decimal PrepaymentSum { get; set; }
		public decimal CreditSum { get; set; }
		public decimal ConsiderationSum { get; set; }
		public List<CashRegisterVatData> VatSum { get; set; } = new List<CashRegisterVatData>();
	}

	public enum CorrectionDocumentType
	{
		Cheque,
		ReturnCheque
	}

	public enum CorrectionReasonEnum
	{
		Independent,
		PreDefined
	}

	/// <summary>
	/// The sum taxed at one VAT rate.
	/// </summary>
	[Serializable]
	public sealed class CashRegisterVatData
	{
		public string TaxId { get; set; }
		public decimal TaxPercent { get; set; }
		public bool IsTaxable { get; set; }
		public decimal TaxableSum { get; set; }
	}

	[Serializable]
	public sealed class BillTask
	{
	}

	[Serializable]
	public sealed class CustomerDisplayTextTask
	{
	}

	[Serializable]
	public sealed class CommandExecute
	{
	}
}
