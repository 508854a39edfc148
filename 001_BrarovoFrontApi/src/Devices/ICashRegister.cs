/*
 * Contract between the host and a cash register driver. An ICashRegisterFactory, registered with
 * the host, creates one ICashRegister per device id from CashRegisterSettings, whose Code names
 * the factory's CodeName. The cheque, report, bill and cash in or out calls return a
 * CashRegisterResult with the register's counters, and the calls that may need the user take an
 * IViewManager.
 */
using System;
using System.Collections.Generic;
using Brarovo.Front.Api.Data.Device;
using Brarovo.Front.Api.Data.Device.Results;
using Brarovo.Front.Api.Data.Device.Settings;
using Brarovo.Front.Api.Data.Device.Tasks;
using Brarovo.Front.Api.Data.Security;
using Brarovo.Front.Api.UI;

namespace Brarovo.Front.Api.Devices
{
	/// <summary>
	/// A cash register driver the host drives: start and stop, cheques, reports, cash in and out.
	/// </summary>
	public interface ICashRegister
	{
		string DeviceName { get; }
		DeviceInfo GetDeviceInfo();
		void Start();
		void Stop();
		void Setup(DeviceSettings newSettings);
		void RemoveDevice();
		CashRegisterResult DoCheque(ChequeTask chequeTask, IViewManager viewManager);
		CashRegisterResult GetCashRegisterData();
		CashRegisterResult DoZReport(string cashierName, string cashierTaxpayerId, bool printEklzReport, IViewManager viewManager);
		/// <summary>
		/// statusFields names which fields of the returned CashRegisterStatus the host wants.
		/// </summary>
		CashRegisterStatus GetCashRegisterStatus(IReadOnlyCollection<CashRegisterStatusField> statusFields);
		CashRegisterResult DoXReport(string cashierName, string cashierTaxpayerId, IViewManager viewManager);
		void PrintText(string text);
		void DoOpenSession(string cashierName, string cashierTaxpayerId, IViewManager viewManager);
		CashRegisterResult DoPayIn(decimal sum, IUser cashier, IViewManager viewManager);
		CashRegisterResult DoPayOut(decimal sum, IUser cashier, IViewManager viewManager);
		void OpenDrawer(string cashierName, string cashierTaxpayerId, IViewManager viewManager);
		bool IsDrawerOpened();
		QueryInfoResult GetQueryInfo();
		/// <summary>
		/// GetQueryInfo reports whether direct I/O is supported and lists the supported commands.
		/// </summary>
		DirectIoResult DirectIo(CommandExecute execute);
		CashRegisterResult DoBillCheque(BillTask billTask, IViewManager viewManager);
		void DoCorrection(CorrectionTask task, IViewManager viewManager);
		void CustomerDisplayText(CustomerDisplayTextTask task);
		void CustomerDisplayIdle(TimeSpan timeToIdle);
		CashRegisterDriverParameters GetCashRegisterDriverParameters();
	}

	/// <summary>
	/// Creates the cash registers of one driver; the host registers it through
	/// <see cref="IOperationService.RegisterCashRegisterFactory"/>.
	/// </summary>
	public interface ICashRegisterFactory
	{
		string CodeName { get; }
		/// <summary>
		/// This is typed as the base DeviceSettings, while Create takes the derived
		/// CashRegisterSettings.
		/// </summary>
		DeviceSettings DefaultDeviceSettings { get; }
		/// <summary>
		/// One factory can create several registers, told apart by deviceId.
		/// </summary>
		ICashRegister Create(Guid deviceId, CashRegisterSettings settings);
	}
}
