namespace velvoBex.Net.UpgradeTool.Core.UpgradeEngine
{
    /// <summary>
    /// Правило обновления; правила применяются в порядке номеров
    /// </summary>
    public interface IUpgradeRule
    {
        /// <summary>
        /// Номер правила
        /// </summary>
        int Number { get; }
    }
}
