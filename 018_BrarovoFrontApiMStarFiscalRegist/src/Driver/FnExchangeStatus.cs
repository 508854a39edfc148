using System;
using System.Collections.Generic;
using System.Globalization;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
	/// <summary>
	/// Статус ФН
	/// </summary>
	public class FnExchangeStatus : AlfaProtocolRespPacket
	{
		#region Enums

		/// <summary>
		/// Статусы ФН
		/// </summary>
		[Flags]
		public enum FnStatusEnum
		{
			/// <summary>
			/// Нет соединения с ОФД
			/// </summary>
			NoConnection = 0,
			/// <summary>
			/// Есть соединение с ОФД
			/// </summary>
			Connected = 1,
			/// <summary>
			/// Есть сообщения для ОФД
			/// </summary>
			HaveOfdMessages = 2,
			/// <summary>
			/// Ожидание ответного документа
			/// </summary>
			WaitResponseReceipt = 4,
			/// <summary>
			/// Идет передача команды от ОФД
			/// </summary>
			OfdCommand = 8,
			/// <summary>
			/// Изменились настройки соединения с ОФД
			/// </summary>
			OfdSettingsChanged = 16,
			/// <summary>
			/// Ожидание ответа на сообщение
			/// </summary>
			WaitResponse = 32
		}

		#endregion

		/// <summary>
		/// Десереализовать содержимое пакета
		/// </summary>
		/// <param name="data">Данные</param>
		/// <param name="packet">Отправляемый пакет</param>
		protected override void DeserializeData(byte[] data, AlfaProtocolSendPacket packet)
		{
			// The common fields are read first, then six positional exchange fields.
			base.DeserializeData(data, packet);
			if(packet.Command == AlfaProtocolPacket.AlfaProtocolCommand.GetFnState)
			{
				// Six fields are expected: status flags, two message counts, the first document
				// number, and that document's date and time.
				List<byte[]> result = data.Separate(28);
				if(result.Count != 6)
					throw new AlfaProtocolException(AlfaProtocolResultCode.InvalidParametersCount);
				FnStatusEnum fnStateFlags;
				// FnStatusEnum is a [Flags] enum with NoConnection = 0, so 0 means no bits set.
				// For example, 3 reads as Connected | HaveOfdMessages.
				if(Enum.TryParse(result[0].GetIntValue().ToString(CultureInfo.InvariantCulture), out fnStateFlags))
					FnStatus = fnStateFlags;
				else
					PluginContext.Log.WarnFormat("AlfaProtocol parse enum fail: {0}", typeof(FnStatusEnum));
				// A blank count reads as 0 rather than throwing.
				MessagesFromOfdCount = result[1].GetIntValue();
				MessagesToOfdCount = result[2].GetIntValue();
				FirstDocumentNumber = result[3].GetIntValue();
				// A blank or malformed date or time throws DataParseException, even when there is
				// no pending document.
				FirstDocumentDateTime = result[4].GetDateValue() + result[5].GetTimeValue();
			}
		}

		/// <summary>
		/// Статус ФН
		/// </summary>
		public FnStatusEnum FnStatus { get; private set; }

		/// <summary>
		/// Количество сообщений от оператора фискальных данных
		/// </summary>
		public int MessagesFromOfdCount { get; private set; }

		/// <summary>
		/// Количество сообщений для оператора фискальных данных
		/// </summary>
		public int MessagesToOfdCount { get; private set; }

		/// <summary>
		/// Номер первого документа, по которому не была передана информация оператору фискальных данных
		/// </summary>
		public int FirstDocumentNumber { get; private set; }

		/// <summary>
		/// Дата и время первого документа, по которому не была передана информация оператору фискальных данных
		/// </summary>
		public DateTime FirstDocumentDateTime { get; private set; }
	}
}
