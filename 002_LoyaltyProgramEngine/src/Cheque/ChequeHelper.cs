using System.Xml;
using System.Xml.Linq;

namespace LoyaltyProgramEngine.Cheque
{
	public static class ChequeHelper
	{
		/// <summary>
		/// The cheque comment as the printable document the host prints: the text inside a &lt;doc&gt;
		/// element. Printer markup in the text (well-formed tags) is kept as elements; any other text is
		/// kept as text.
		/// </summary>
		public static string ToXml(string chequeComment)
		{
			XElement doc;
			try
			{
				doc = XElement.Parse("<doc>" + chequeComment + "</doc>", LoadOptions.PreserveWhitespace);
			}
			catch (XmlException)
			{
				doc = new XElement("doc", chequeComment);
			}
			return doc.ToString(SaveOptions.DisableFormatting);
		}
	}
}
