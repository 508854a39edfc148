using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Json;
using System.Text;

namespace daldeZa.Misc
{
    public static class MiscExtensions
    {
        /// <summary>
        /// The object's data contract as JSON.
        /// </summary>
        public static string ToJson(this object value)
        {
            using (var stream = new MemoryStream())
            {
                new DataContractJsonSerializer(value.GetType()).WriteObject(stream, value);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// Gzips the UTF-8 text and returns it as Base64, so that it fits on one log line.
        /// </summary>
        public static string GZipCompressAndEncode(this string text)
        {
            using (var stream = new MemoryStream())
            {
                using (var gzip = new GZipStream(stream, CompressionMode.Compress))
                {
                    var bytes = Encoding.UTF8.GetBytes(text);
                    gzip.Write(bytes, 0, bytes.Length);
                }
                return Convert.ToBase64String(stream.ToArray());
            }
        }
    }
}
