/*
 * Converts values to and from the text fields of protocol packets, always through
 * AlfaProtocolPacket.AlfaProtocolEncoding. For outgoing data, the GetBytes-style methods render
 * dates, times, numbers and strings as text and encode it. For incoming data, Separate splits a
 * response payload at a separator byte, and the Get*Value methods parse each piece. The response
 * classes split on byte 28 and check the piece count before parsing. A field that cannot be parsed
 * raises AlfaProtocolException with DataParseException, and the Append helpers write raw bytes
 * into a MemoryStream.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Brarovo.Front.Api.MStarFiscalRegister.Driver
{
    /// <summary>
    /// Расширния протокола Альфа
    /// </summary>
    internal static class ProtocolExtensions
    {
        /// <summary>
        /// Uses the invariant (Gregorian) calendar, with two-digit day, month and year. For example, 5
        /// Mar 2024 becomes "050324".
        /// </summary>
        public static byte[] GetDateBytes(this DateTime dateTimeSource) => AlfaProtocolPacket.AlfaProtocolEncoding.GetBytes(dateTimeSource.ToString("ddMMyy", CultureInfo.InvariantCulture));

        /// <summary>
        /// Formats as a 24-hour clock with two digits for each part, so 14:05:09 becomes "140509".
        /// </summary>
        public static byte[] GetTimeBytes(this DateTime dateTimeSource) => AlfaProtocolPacket.AlfaProtocolEncoding.GetBytes(dateTimeSource.ToString("HHmmss"));

        public static byte[] GetBytes(this decimal decimalSource) => AlfaProtocolPacket.AlfaProtocolEncoding.GetBytes(decimalSource.ToString(CultureInfo.InvariantCulture));

        public static byte[] GetBytes(this string stringSource) => AlfaProtocolPacket.AlfaProtocolEncoding.GetBytes(stringSource);

        public static byte[] GetBytes(this int intSource) => AlfaProtocolPacket.AlfaProtocolEncoding.GetBytes(intSource.ToString(CultureInfo.InvariantCulture));

        /// <summary>
        /// Decodes the bytes and parses the text as an int using the invariant culture.
        /// </summary>
        public static int GetIntValue(this byte[] parameterBytes)
        {
            string value = AlfaProtocolPacket.AlfaProtocolEncoding.GetString(parameterBytes);
            // An empty or blank field counts as 0 rather than as an error.
            if(string.IsNullOrWhiteSpace(value))
                return 0;
            int intValue;
            if(int.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out intValue))
                return intValue;
            throw new AlfaProtocolException(AlfaProtocolResultCode.DataParseException);

        }

        /// <summary>
        /// Every element is parsed before the count is checked, so a bad field throws even when the
        /// count is wrong.
        /// </summary>
        public static IEnumerable<int> GetIntValues(this IEnumerable<byte[]> dataList, int valuesCount)
        {
            var valueList = dataList.Select(bytes => bytes.GetIntValue()).ToList();
            // A count other than valuesCount throws, so a caller can rely on getting exactly that
            // many values.
            if(valueList.Count != valuesCount)
                throw new AlfaProtocolException(AlfaProtocolResultCode.DataParseException);
            return valueList;
        }

        /// <summary>
        /// Works the same way as GetIntValue, but returns a decimal, and a blank field gives
        /// decimal.Zero.
        /// </summary>
        public static decimal GetDecimalValue(this byte[] parameterBytes)
        {
            string value = AlfaProtocolPacket.AlfaProtocolEncoding.GetString(parameterBytes);
            if(string.IsNullOrWhiteSpace(value))
                return decimal.Zero;
            decimal decimalValue;
            if(decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out decimalValue))
                return decimalValue;
            throw new AlfaProtocolException(AlfaProtocolResultCode.DataParseException);
        }

        public static IEnumerable<decimal> GetDecimalValues(this IEnumerable<byte[]> dataList, int valuesCount)
        {
            var valueList = dataList.Select(bytes => bytes.GetDecimalValue()).ToList();
            if(valueList.Count != valuesCount)
                throw new AlfaProtocolException(AlfaProtocolResultCode.DataParseException);
            return valueList;
        }

        /// <summary>
        /// Parses the same "ddMMyy" layout that GetDateBytes writes, so "050324" gives 5 Mar 2024
        /// at midnight.
        /// </summary>
        public static DateTime GetDateValue(this byte[] parameterBytes)
        {
            var valueString = AlfaProtocolPacket.AlfaProtocolEncoding.GetString(parameterBytes);
            // A blank date throws, unlike blank numbers, which read as zero.
            if(string.IsNullOrWhiteSpace(valueString))
                throw new AlfaProtocolException(AlfaProtocolResultCode.DataParseException);
            var dateTimeValue = new DateTime();
            if(DateTime.TryParseExact(valueString, "ddMMyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTimeValue))
                return dateTimeValue;
            throw new AlfaProtocolException(AlfaProtocolResultCode.DataParseException);
        }

        /// <summary>
        /// Parses six digits as hours, minutes and seconds, so "140509" gives 14:05:09. The
        /// response classes add this to GetDateValue's result to form one DateTime.
        /// </summary>
        public static TimeSpan GetTimeValue(this byte[] parameterBytes)
        {
            var valueString = AlfaProtocolPacket.AlfaProtocolEncoding.GetString(parameterBytes);
            if(string.IsNullOrWhiteSpace(valueString))
                throw new AlfaProtocolException(AlfaProtocolResultCode.DataParseException);
            TimeSpan timeSpanValue;
            if(TimeSpan.TryParseExact(valueString, "hhmmss", CultureInfo.InvariantCulture, TimeSpanStyles.None, out timeSpanValue))
                return timeSpanValue;
            throw new AlfaProtocolException(AlfaProtocolResultCode.DataParseException);
        }

        public static string GetStringValue(this byte[] parameterBytes) => AlfaProtocolPacket.AlfaProtocolEncoding.GetString(parameterBytes);

        /// <summary>
        /// Writes each byte as two lowercase hex digits, so { 0x0A, 0xFF } becomes "0aff".
        /// </summary>
        public static string GetHexString(this byte[] parameterBytes)
        {
            var strBuilderTlv = new StringBuilder(parameterBytes.Length * 2);
            foreach(var @byte in parameterBytes)
                strBuilderTlv.AppendFormat("{0:x2}", @byte);
            return strBuilderTlv.ToString();
        }

        /// <summary>
        /// Builds the list by scanning the bytes once. Each separator closes the current piece, and
        /// the bytes after the last separator form the final piece.
        /// </summary>
        public static List<byte[]> Separate(this byte[] source, byte separator)
        {
            List<byte[]> result = new List<byte[]>();
            int startIndex = 0;
            for(int i = 0; i < source.Length; i++)
            {
                if(source[i] != separator)
                    continue;
                // Adjacent separators, or one at index 0, produce an empty array here, so
                // [A,28,28,B] yields three pieces and a lone [28] yields one empty piece.
                byte[] dataArray = new byte[i - startIndex];
                Array.Copy(source, startIndex, dataArray, 0, dataArray.Length);
                result.Add(dataArray);
                startIndex = i + 1;
            }
            // A trailing separator adds no empty final piece, so [A,28] yields one piece, and an
            // empty source yields an empty list.
            if(source.Length > startIndex)
            {
                byte[] dataArray = new byte[source.Length - startIndex];
                Array.Copy(source, startIndex, dataArray, 0, dataArray.Length);
                result.Add(dataArray);
            }
            return result;
        }

        /// <summary>
        /// Wraps the single byte in a one-element array and writes it through the array overload.
        /// </summary>
        public static void Append(this MemoryStream stream, byte value) => stream.Append(new[] { value });

        public static void Append(this MemoryStream stream, byte[] values) => stream.Write(values, 0, values.Length);
    }
}
