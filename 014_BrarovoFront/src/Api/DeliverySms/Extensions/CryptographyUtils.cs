using System.Security.Cryptography;
using System.Text;

namespace Brarovo.Front.Api.DeliverySms.Extensions
{
    public static class CryptographyUtils
    {
        /// <summary>
        /// The MD5 hash of the text's UTF-8 bytes as 32 lowercase hex digits.
        /// </summary>
        public static string CalculateMd5Hash(string text)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                var result = new StringBuilder(hash.Length * 2);
                foreach (var b in hash)
                {
                    result.Append(b.ToString("x2"));
                }
                return result.ToString();
            }
        }
    }
}
