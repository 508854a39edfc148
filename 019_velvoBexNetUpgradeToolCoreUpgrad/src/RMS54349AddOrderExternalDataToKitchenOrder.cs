/*
 * Upgrade rule 62 for saved kitchen order XML adds an empty externalData child when it is missing
 * and keeps the type name unchanged.
 */
using System.Xml.Linq;
using velvoBex.Net.UpgradeTool.Core.UpgradeEngine;

namespace velvoBex.Net.UpgradeTool.Core.UpgradeRules
{
    internal sealed class RMS54349AddOrderExternalDataToKitchenOrder : IEntityUpdateRule
    {
        public int Number { get { return 62; } }

        public string Apply(XElement xml, string sourceType)
        {
            // Only a direct child is checked, so running the rule again adds nothing.
            if (xml.Element("externalData") == null)
            {
                xml.Add(new XElement("externalData"));
            }

            return sourceType;
        }

        public string[] SourceTypes { get; } = { "Brarovo.CashServer.Data.Kitchen.KitchenOrder" };
    }
}
