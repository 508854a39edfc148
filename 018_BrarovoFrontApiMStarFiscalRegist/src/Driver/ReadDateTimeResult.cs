using System;
using System.Collections.Generic;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
	/// <summary>
	/// Ответ на запрос даты и времени
	/// </summary>
	public class ReadDateTimeResult : AlfaProtocolRespPacket
	{
		/// <summary>
		/// Десереализовать содержимое пакета
		/// </summary>
		/// <param name="data">Данные</param>
		/// <param name="packet">Отправляемый пакет</param>
		protected override void DeserializeData(byte[] data, AlfaProtocolSendPacket packet)
		{
			// The base class deserializes first, so the packet's common fields are filled before
			// the date and time fields are parsed.
			base.DeserializeData(data, packet);
			if(packet.Command == AlfaProtocolPacket.AlfaProtocolCommand.ReadDateTime)
			{
				// Fields are split on separator byte 28. Exactly two are expected here: a ddMMyy
				// date and an hhmmss time.
				List<byte[]> result = data.Separate(28);
				if(result.Count != 2)
					throw new AlfaProtocolException(AlfaProtocolResultCode.InvalidParametersCount);
				// The time of day is added to the midnight date. For example, 010124 and 153000
				// give 1 Jan 2024 15:30:00.
				CurrentDateTime = result[0].GetDateValue() + result[1].GetTimeValue();
			}
		}

		/// <summary>
		/// Текущее дата и время
		/// </summary>
		public DateTime CurrentDateTime { get; private set; }
	}
}
