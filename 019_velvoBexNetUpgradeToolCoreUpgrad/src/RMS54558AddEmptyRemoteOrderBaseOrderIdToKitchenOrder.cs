/*
 * Upgrade rule 68 for saved kitchen order XML appends a remoteOrderBaseOrderId child holding
 * Guid.Empty as text when it is absent, and returns the source type so the entity keeps its type.
 */
using System;
using System.Xml.Linq;
using velvoBex.Net.UpgradeTool.Core.UpgradeEngine;

namespace velvoBex.Net.UpgradeTool.Core.UpgradeRules
{
    /// <summary>
    /// Добавляет в сохранение заказа в кухонном сервере пустой remoteOrderBaseOrderId
    /// </summary>
    internal sealed class RMS54558AddEmptyRemoteOrderBaseOrderIdToKitchenOrder : IEntityUpdateRule
    {
        /// <see cref="IUpgradeRule.Number"/>
        public int Number { get { return 68; } }

        /// <see cref="IEntityUpdateRule.Apply"/>
        public string Apply(XElement xml, string sourceType)
        {
            var remoteOrderBaseOrderIdElement = xml.Element("remoteOrderBaseOrderId");
            // An existing element is kept with whatever value it has, so applying the rule twice
            // changes nothing.
            if (remoteOrderBaseOrderIdElement == null)
            {
                remoteOrderBaseOrderIdElement = new XElement("remoteOrderBaseOrderId")
                {
                    Value = Guid.Empty.ToString()
                };
                xml.Add(remoteOrderBaseOrderIdElement);
            }

            return sourceType;
        }

        /// <see cref="IEntityUpdateRule.SourceTypes"/>
        public string[] SourceTypes { get; } = { "Brarovo.CashServer.Data.Kitchen.KitchenOrder" };
    }
}
