using System;
using System.Collections.Generic;
using System.Globalization;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
	/// <summary>
	/// Ответ на запрос параметров ФН
	/// </summary>
	public class FnStateResult : AlfaProtocolRespPacket
	{
		#region Enums

		/// <summary>
		/// Типы документов ФН
		/// </summary>
		public enum DocumentDataEnum
		{
			/// <summary>
			/// Документ закрыт
			/// </summary>
			DocumentClosed = 0,
			/// <summary>
			/// Отчёт о регистрации. ФН не введен в эксплуатацию
			/// </summary>
			RegistrationReport = 1,
			/// <summary>
			/// Отчёт об открытии смены. Смена не открыта
			/// </summary>
			OpenSessionReport = 2,
			/// <summary>
			/// Кассовый чек
			/// </summary>
			FiscalReceipt = 4,
			/// <summary>
			/// Отчёт о закрытии смены. Следует сформировать отчет о закрытии смены
			/// </summary>
			ZReport = 8,
			/// <summary>
			/// Закрытие чека. Завершение фискального режима
			/// </summary>
			FiscalModeCloseReceipt = 16,
			/// <summary>
			/// Бланк замены бумажного носителя
			/// </summary>
			StrictForm = 17,
			/// <summary>
			/// Отчёт об изменении параметров регистрации в связи с заменой ФН
			/// </summary>
			ChangeRegistrationReportWithFnReplacement = 18,
			/// <summary>
			/// Отчёт об изменении параметров регистрации
			/// </summary>
			ChangeRegistrationReport = 19,
			/// <summary>
			/// Кассовый чек коррекции
			/// </summary>
			CorrectionReceipt = 20,
			/// <summary>
			/// Бланк строгой отчетности коррекции
			/// </summary>
			StrictFormCorrection = 21,
			/// <summary>
			/// Отчёт по итогам смены
			/// </summary>
			TotalReport = 23
		}

		/// <summary>
		/// Состояния ФН
		/// </summary>
		public enum FnStateEnum
		{
			/// <summary>
			/// ФН в подготовительном режиме
			/// </summary>
			Setup = 0,
			/// <summary>
			/// ФН готов к регистрации
			/// </summary>
			ReadyToRegister = 1,
			/// <summary>
			/// ФН в фискальном режиме
			/// </summary>
			FiscalMode = 3,
			/// <summary>
			/// Фискальный режим закрыт
			/// </summary>
			FiscalModeClosed = 7,
			/// <summary>
			/// Идет считывание данных с фискального накопителя
			/// </summary>
			ReadDataFromFn = 15
		}

		/// <summary>
		/// Типы фискального накопителя
		/// </summary>
		public enum FnTypeEnum
		{
			/// <summary>
			/// Отладочный
			/// </summary>
			DebugFn = 0,
			/// <summary>
			/// Серийный
			/// </summary>
			SerialFn = 1
		}

		/// <summary>
		/// Флаги предупреждений
		/// </summary>
		[Flags]
		public enum WarnFlags
		{
			/// <summary>
			/// Нет предупреждений
			/// </summary>
			NoWarn = 0,
			/// <summary>
			/// Требуется срочная замена ФН
			/// </summary>
			EmergencyReplaceFn = 1,
			/// <summary>
			/// Исчерпание ресурса ФН
			/// </summary>
			ResourceExhaustion = 2,
			/// <summary>
			/// Переполнение памяти ФН
			/// </summary>
			FnMemmoryOverflow = 4,
			/// <summary>
			/// Превышено время ожидания ответа ОФД
			/// </summary>
			OfdTimeout = 8,
			/// <summary>
			/// Критическая ошибка ФН
			/// </summary>
			FnCriticalError = 128
		}

		#endregion

		/// <summary>
		/// Десереализовать содержимое пакета
		/// </summary>
		/// <param name="data">Данные</param>
		/// <param name="packet">Отправляемый пакет</param>
		protected override void DeserializeData(byte[] data, AlfaProtocolSendPacket packet)
		{
			// The common fields are read first, then the fourteen positional FN fields below.
			base.DeserializeData(data, packet);
			if(packet.Command == AlfaProtocolPacket.AlfaProtocolCommand.GetFnState)
			{
				// Each position in the list has a fixed meaning. An empty field still counts,
				// because consecutive separators produce empty arrays.
				List<byte[]> result = data.Separate(28);
				// Any other field count is rejected before indexing, so the result[n] reads below
				// cannot go out of range.
				if(result.Count != 14)
					throw new AlfaProtocolException(AlfaProtocolResultCode.InvalidParametersCount);
				FnStateEnum fnState;
				// The integer is round-tripped through an invariant string so Enum.TryParse can
				// read it. A numeric string parses even when it is not a defined member, so
				// unlisted codes are kept as their raw number.
				if(Enum.TryParse(result[0].GetIntValue().ToString(CultureInfo.InvariantCulture), out fnState))
					FnState = fnState;
				else
					PluginContext.Log.WarnFormat("AlfaProtocol parse enum fail: {0}", typeof(FnStateEnum));
				DocumentDataEnum documentDataNum;
				// When parsing fails, the property keeps its previous value (the default, 0 =
				// DocumentClosed) and only a warning is logged.
				if(Enum.TryParse(result[1].GetIntValue().ToString(CultureInfo.InvariantCulture), out documentDataNum))
					DocumentNum = documentDataNum;
				else
					PluginContext.Log.WarnFormat("AlfaProtocol parse enum fail: {0}", typeof(DocumentDataEnum));
				// A blank field reads as 0, so 0 here can mean either "absent" or a real zero.
				DocumentData = result[2].GetIntValue();
				SessionState = result[3].GetIntValue();
				WarnFlags warn;
				// WarnFlags is a [Flags] enum, so a combined value such as 6 (ResourceExhaustion |
				// FnMemmoryOverflow) parses as that combination.
				if(Enum.TryParse(result[4].GetIntValue().ToString(CultureInfo.InvariantCulture), out warn))
					Warn = warn;
				else
					PluginContext.Log.WarnFormat("AlfaProtocol parse enum fail: {0}", typeof(WarnFlags));
				// Fields 5 and 6 form one timestamp. Either being blank or malformed throws
				// DataParseException, unlike the integer fields, which default to 0.
				LastDocumentDateTime = result[5].GetDateValue() + result[6].GetTimeValue();
				// Kept as a string so leading zeros in the serial number are preserved.
				FnNumber = result[7].GetStringValue();
				LastFiscalDocumentNumber = result[8].GetIntValue();
				FnVersion = result[9].GetStringValue();
				FnTypeEnum fnType;
				if(Enum.TryParse(result[10].GetIntValue().ToString(CultureInfo.InvariantCulture), out fnType))
					FnType = fnType;
				else
					PluginContext.Log.WarnFormat("AlfaProtocol parse enum fail: {0}", typeof(FnTypeEnum));
				// This field holds only a date, so the value is at midnight.
				FnExpirationDate = result[11].GetDateValue();
				// Fields 12 and 13 are the last two of the fourteen. Reordering them would
				// silently swap the counts.
				RegistrationCountLeft = result[12].GetIntValue();
				RegistrationCount = result[13].GetIntValue();
			}
		}

		/// <summary>
		/// Состояние устройства
		/// </summary>
		public FnStateEnum FnState { get; private set; }

		/// <summary>
		/// Номер текущего документа
		/// </summary>
		public DocumentDataEnum DocumentNum { get; private set; }

		/// <summary>
		/// Номер открытого документа
		/// </summary>
		public int DocumentData { get; private set; }

		/// <summary>
		/// Номер открытой смены
		/// </summary>
		public int SessionState { get; private set; }

		/// <summary>
		/// Предупреждения
		/// </summary>
		public WarnFlags Warn { get; private set; }

		/// <summary>
		/// Дата и время последнего фискального документа
		/// </summary>
		public DateTime LastDocumentDateTime { get; private set; }

		/// <summary>
		/// Заводской номер ФН
		/// </summary>
		public string FnNumber { get; private set; }

		/// <summary>
		/// Номер последнего фискального документа
		/// </summary>
		public int LastFiscalDocumentNumber { get; private set; }

		/// <summary>
		/// Версия ФФД, используемая ФН
		/// </summary>
		public string FnVersion { get; private set; }

		/// <summary>
		/// Тип ФН (0 - отладочный, 1 - серийный)
		/// </summary>
		public FnTypeEnum FnType { get; private set; }

		/// <summary>
		/// Срок действия ФН
		/// </summary>
		public DateTime FnExpirationDate { get; private set; }

		/// <summary>
		/// Осталось регистраций
		/// </summary>
		public int RegistrationCountLeft { get; private set; }

		/// <summary>
		/// Количество регистраций
		/// </summary>
		public int RegistrationCount { get; private set; }
	}
}
