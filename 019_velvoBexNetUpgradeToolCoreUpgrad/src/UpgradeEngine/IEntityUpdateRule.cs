using System.Xml.Linq;

namespace velvoBex.Net.UpgradeTool.Core.UpgradeEngine
{
    /// <summary>
    /// Правило, изменяющее сохранённую в XML сущность
    /// </summary>
    public interface IEntityUpdateRule : IUpgradeRule
    {
        /// <summary>
        /// Типы сущностей, к которым применяется правило
        /// </summary>
        string[] SourceTypes { get; }

        /// <summary>
        /// Изменяет XML сущности и возвращает её тип после изменения
        /// </summary>
        string Apply(XElement xml, string sourceType);
    }
}
