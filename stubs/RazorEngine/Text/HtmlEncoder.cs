// Stands in for the RazorEngine library (not served here): the HTML encoding of values written by templates.
using System.Text;

namespace RazorEngine.Text
{
    /// <summary>
    /// Encodes as .NET Framework does: &amp; &lt; &gt; &quot; &#39; and the characters 160-255 as numeric entities;
    /// all other characters (Cyrillic too) stay as they are. Mono's WebUtility.HtmlEncode would encode Cyrillic.
    /// </summary>
    internal static class HtmlEncoder
    {
        public static string Encode(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            var result = new StringBuilder(value.Length);
            foreach (var ch in value)
            {
                switch (ch)
                {
                    case '&': result.Append("&amp;"); break;
                    case '<': result.Append("&lt;"); break;
                    case '>': result.Append("&gt;"); break;
                    case '"': result.Append("&quot;"); break;
                    case '\'': result.Append("&#39;"); break;
                    default:
                        if (ch >= 160 && ch < 256)
                        {
                            result.Append("&#").Append((int)ch).Append(';');
                        }
                        else
                        {
                            result.Append(ch);
                        }
                        break;
                }
            }
            return result.ToString();
        }
    }
}
