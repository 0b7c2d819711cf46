using System;
using System.Globalization;
using System.Text;

namespace PdfStreamFilters
{
    /// <summary>
    /// Conversions between PDF string bytes and .NET text: text strings are UTF-16BE behind the
    /// FE FF mark, or one byte per character.
    /// </summary>
    internal class PdfConversions
    {
        /// <summary>
        /// Hex string form, e.g. bytes 0x1A 0xFF give "&lt;1AFF&gt;".
        /// </summary>
        public static string ToHexString(byte[] data)
        {
            StringBuilder builder = new StringBuilder("<");
            for (int i = 0; i < data.Length; i++)
            {
                builder.Append(data[i].ToString("X2", CultureInfo.InvariantCulture));
            }
            builder.Append(">");
            return builder.ToString();
        }

        public static string BytesToString(byte[] data)
        {
            if (data == null)
            {
                return null;
            }
            if (data.Length >= 2 && data[0] == 0xFE && data[1] == 0xFF)
            {
                return Encoding.BigEndianUnicode.GetString(data, 2, data.Length - 2);
            }
            char[] chars = new char[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                chars[i] = (char) data[i];
            }
            return new string(chars);
        }

        public static byte[] StringToBytes(string text)
        {
            if (text == null)
            {
                return new byte[0];
            }
            if (StreamFilters.HasWideChars(text))
            {
                byte[] unicode = Encoding.BigEndianUnicode.GetBytes(text);
                byte[] result = new byte[unicode.Length + 2];
                result[0] = 0xFE;
                result[1] = 0xFF;
                Array.Copy(unicode, 0, result, 2, unicode.Length);
                return result;
            }
            byte[] bytes = new byte[text.Length];
            for (int i = 0; i < text.Length; i++)
            {
                bytes[i] = (byte) text[i];
            }
            return bytes;
        }

        /// <summary>
        /// PDF date, e.g. "D:20240131235959+08'00'".
        /// </summary>
        internal static string DateToString(DateTime value)
        {
            TimeSpan offset = TimeZoneInfo.Local.GetUtcOffset(value);
            string sign = (offset < TimeSpan.Zero) ? "-" : "+";
            offset = offset.Duration();
            return string.Format(CultureInfo.InvariantCulture, "D:{0:yyyyMMddHHmmss}{1}{2:00}'{3:00}'", value, sign, offset.Hours, offset.Minutes);
        }
    }
}
