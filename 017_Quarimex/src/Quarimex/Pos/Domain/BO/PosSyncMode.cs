using Quarimex.Pos.Domain.BO;

namespace Quarimex.Pos.Domain.BO
{
	/// <summary>
	/// Определяет режим синхронизации, режим FullSync выполняется по умолчанию
	/// Необходимо передать выбранный параметр в PosDataSyncer.SyncMode глобально для клиентского приложения
	/// </summary>
	public enum PosSyncMode : byte
	{
		/// <summary>
		/// Синхронизация всех типов данных
		/// </summary>
		FullSync = 0,

		/// <summary>
		/// Синхронизация кассовых чеков, информации о гостях
		/// </summary>
		SyncVisitedGuests = 1,

		/// <summary>
		/// Синхронизация не производится
		/// </summary>
		DoNotSync = 2
	}
}
