namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Values are explicit, so a stored or transmitted number keeps its meaning; FullSync is zero,
    /// the enum default.
    /// </summary>
    public enum PosSyncMode
    {
        /// <summary>
        /// Полная синхронизация
        /// </summary>
        FullSync = 0,

        /// <summary>
        /// Синхронизация только посещавших гостей
        /// </summary>
        SyncVisitedGuests = 1,

        /// <summary>
        /// Не синхронизировать с BRARATRO
        /// </summary>
        DoNotSync = 2
    }
}
