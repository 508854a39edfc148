/*
 * Checks that UpgradeExample.Apply, given a kitchen order element and its type name, returns that
 * same name and adds only the child elements the element lacks, leaving those already present
 * untouched. A second pass over an empty element must add nothing more.
 */
using System.Linq;
using System.Xml.Linq;
using Examples;
using Xunit;

namespace Tests.Upgrade
{
    public class UpgradeRulesTests
    {
        private const string KitchenOrder = "Brarovo.CashServer.Data.Kitchen.KitchenOrder";

        [Fact]
        public void KitchenOrderGetsMissingElementsOnly()
        {
            var xml = XElement.Parse("<kitchenOrder><remoteOrderBaseOrderId>kept</remoteOrderBaseOrderId></kitchenOrder>");

            Assert.Equal(KitchenOrder, UpgradeExample.Apply(xml, KitchenOrder));
            Assert.Equal("", xml.Element("externalData").Value);
            Assert.Equal("kept", xml.Element("remoteOrderBaseOrderId").Value);

            var fresh = XElement.Parse("<kitchenOrder/>");
            // Applying twice checks that a repeat adds no duplicates; the count of two below
            // relies on it.
            UpgradeExample.Apply(fresh, KitchenOrder);
            UpgradeExample.Apply(fresh, KitchenOrder);
            Assert.Equal(new[] { "externalData", "remoteOrderBaseOrderId" }, new[] { ((XElement)fresh.FirstNode).Name.LocalName, ((XElement)fresh.LastNode).Name.LocalName });
            Assert.Equal(2, fresh.Elements().Count());
            Assert.Equal("00000000-0000-0000-0000-000000000000", fresh.Element("remoteOrderBaseOrderId").Value);
        }
    }
}
