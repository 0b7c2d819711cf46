// 替身：PDF 加密模块内嵌密码库（ns7）的 SASLprep 口令预处理（RFC 4013，AES-256 口令用）。
using System.Text;

namespace ns7
{
    public static class PasswordPrep
    {
        /// <summary>
        /// 非 ASCII 空格映射为空格，去掉“映射为空”的字符，再做 NFKC 规范化；null 视为空口令。
        /// </summary>
        public static string Prepare(string password)
        {
            if (password == null)
            {
                return "";
            }
            StringBuilder builder = new StringBuilder();
            foreach (char c in password)
            {
                if (c == '\u00A0' || c == '\u1680' || (c >= '\u2000' && c <= '\u200A') || c == '\u202F' || c == '\u205F' || c == '\u3000')
                {
                    builder.Append(' ');
                }
                else if (!(c == '\u00AD' || c == '\u034F' || c == '\u1806' || (c >= '\u180B' && c <= '\u180D') || (c >= '\u200B' && c <= '\u200D') || c == '\u2060' || (c >= '\uFE00' && c <= '\uFE0F') || c == '\uFEFF'))
                {
                    builder.Append(c);
                }
            }
            // Unlike full SASLprep, prohibited and bidirectional characters pass through here
            // instead of being rejected.
            return builder.ToString().Normalize(NormalizationForm.FormKC);
        }
    }
}
