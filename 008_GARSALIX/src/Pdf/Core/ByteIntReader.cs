/*
 * Turns PDF syntax held in a byte array into tokens and answers questions about them. The public
 * entry points (token kind, object body, stream data, array and dictionary splitting, references)
 * rest on two scanners: ReadToken reads one token, and SkipObject finds the end of a string, array
 * or dictionary with everything it nests. ReadValue sits on top of ReadToken and joins "N G R"
 * into one token. Positions travel through out parameters, so a caller resumes where the last call
 * stopped. Every method is static and no state is kept between calls.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;

namespace Pdf.Core
{
    /// <summary>
    /// Lexer for PDF syntax held in byte arrays. A token is returned as bytes: names, numbers and
    /// keywords as written, arrays and dictionaries as their whole bracketed text, "N G R" as one
    /// token, and strings decoded behind a one-byte marker ('#' for a hex string, '(' for a
    /// literal one), so that the marker can be dropped to get the string's bytes.
    /// </summary>
    internal class ByteIntReader
    {
        /// <summary>
        /// NUL, tab, line feed, form feed, carriage return and space.
        /// </summary>
        public static bool IsWhitespace(byte value)
        {
            return value == 0 || value == 9 || value == 10 || value == 12 || value == 13 || value == 32;
        }

        /// <summary>
        /// ( ) &lt; &gt; [ ] { } / and %.
        /// </summary>
        public static bool IsDelimiter(byte value)
        {
            return value == 40 || value == 41 || value == 60 || value == 62 || value == 91 || value == 93 || value == 123 || value == 125 || value == 47 || value == 37;
        }

        /// <summary>
        /// True when the bytes are exactly "N G R", whitespace around them aside.
        /// </summary>
        public static bool IsReference(byte[] data)
        {
            if (data == null)
            {
                return false;
            }
            // SkipSpaces is used here, not SkipWhitespace, so a leading comment makes the data
            // fail. The scan demands digits, whitespace, digits, whitespace, then 'R' (82). "12 0
            // R" passes, "12 0R" fails at the second separator, and "-1 0 R" fails at the first
            // digit scan.
            int position = SkipSpaces(data, 0);
            if (!ScanDigits(data, ref position) || !SkipSeparator(data, ref position) || !ScanDigits(data, ref position) || !SkipSeparator(data, ref position))
            {
                return false;
            }
            if (position >= data.Length || data[position] != 82)
            {
                return false;
            }
            // Only whitespace or comments may follow the R. "12 0 R 5" is false because
            // SkipWhitespace stops at the 5, short of the end.
            return SkipWhitespace(data, position + 1) == data.Length;
        }

        public static void ParseReference(byte[] data, out int objectNumber, out int generation)
        {
            int position;
            // The data is not checked to be a reference. The second read starts where the first
            // stopped, so "12 0 R" gives 12 and 0. Data that does not start with a number throws
            // StreamFilterException from ReadDouble.
            objectNumber = ReadInt(data, 0, out position);
            generation = ReadInt(data, position, out position);
        }

        /// <summary>
        /// The first integer in the data: the object number of "N G R" or "N G obj".
        /// </summary>
        public static int GetObjectNumber(byte[] data)
        {
            int position;
            return ReadInt(data, 0, out position);
        }

        public static int ReadFirstNumber(byte[] data, out int position)
        {
            return ReadInt(data, 0, out position);
        }

        /// <summary>
        /// Reads an integer after any whitespace; position ends just after its last digit.
        /// </summary>
        public static int ReadInt(byte[] data, int start, out int position)
        {
            // The number is read as a double and truncated toward zero, so "3.9" gives 3 and
            // "-2.5" gives -2. Position ends after any fraction too.
            int value = (int) ReadDouble(data, start, out position);
            return value;
        }

        public static double ReadDouble(byte[] data, int start, out int position)
        {
            // A sign is accepted only at the start. The scan then takes digits and dots in any
            // mix, so "1.2.3" is consumed whole and then fails to parse. Exponents are not
            // scanned: "1e5" reads 1 and leaves position at the 'e'.
            position = SkipSpaces(data, start);
            int begin = position;
            if (position < data.Length && (data[position] == 43 || data[position] == 45))
            {
                position++;
            }
            while (position < data.Length && ((data[position] >= 48 && data[position] <= 57) || data[position] == 46))
            {
                position++;
            }
            double value;
            string text = Encoding.ASCII.GetString(data, begin, position - begin);
            // The invariant culture keeps '.' as the decimal point on any machine. An empty match
            // throws, with the offset where the number should have started; this happens at a
            // name, a lone sign, or the end of the data.
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                throw new StreamFilterException("Number expected at offset " + begin + ".");
            }
            return value;
        }

        public static PdfTokenKind GetTokenKind(byte[] data)
        {
            if (data == null)
            {
                return PdfTokenKind.Null;
            }
            return GetTokenKindAt(data, 0, 0);
        }

        /// <summary>
        /// Kind of the token at position; length 0 means up to the end of the data.
        /// </summary>
        public static PdfTokenKind GetTokenKindAt(byte[] data, int position, int length)
        {
            // A length of 0 or less means up to the end of the data. A window that ends early is
            // copied out, so the checks below, which run up to data.Length, cannot see past it.
            // For example, 20 bytes of data with position 5 and length 4 gives a 4-byte copy of
            // bytes 5 to 8.
            int end = (length > 0) ? Math.Min(data.Length, position + length) : data.Length;
            if (end < data.Length)
            {
                byte[] part = new byte[end - position];
                Array.Copy(data, position, part, 0, part.Length);
                data = part;
                position = 0;
            }
            position = SkipSpaces(data, position);
            if (position >= data.Length)
            {
                return PdfTokenKind.Null;
            }
            byte first = data[position];
            switch (first)
            {
                case 47:
                    return PdfTokenKind.Name;
                // '#' and '(' are the markers ReadToken puts before decoded strings, so its string
                // tokens are classed by their first byte.
                case 35:
                case 40:
                    return PdfTokenKind.String;
                case 91:
                    return PdfTokenKind.Array;
                case 60:
                    // A lone '<' opens a hex string; '<<' opens a dictionary.
                    return (position + 1 < data.Length && data[position + 1] == 60) ? PdfTokenKind.Dictionary : PdfTokenKind.String;
            }
            // A number-like start is first tested for "N G obj". "7 0 obj" is IndirectObject,
            // while "7 0 R" and "3.5" are both Number; references are not told apart here.
            if ((first >= 48 && first <= 57) || first == 43 || first == 45 || first == 46)
            {
                if (SkipObjectHeader(data, position) >= 0)
                {
                    return PdfTokenKind.IndirectObject;
                }
                return PdfTokenKind.Number;
            }
            // IsKeyword needs whitespace, a delimiter or the end after the word. "trueish"
            // therefore is not Boolean and falls through to Null.
            if (IsKeyword(data, position, "true") || IsKeyword(data, position, "false"))
            {
                return PdfTokenKind.Boolean;
            }
            if (IsKeyword(data, position, "trailer"))
            {
                return PdfTokenKind.Trailer;
            }
            // "null", "endobj", a lone "R", '{', a comment, and anything else unmatched all land
            // here.
            return PdfTokenKind.Null;
        }

        /// <summary>
        /// The first object after "N G obj" as a token; null when there is none.
        /// </summary>
        public static byte[] GetObjectBody(byte[] data)
        {
            int position = SkipObjectHeader(data, 0);
            if (position < 0)
            {
                return null;
            }
            // ReadValue is used, so a body such as "5 0 R" comes back whole. A body that is
            // "endobj", or a stray closer that gives an empty token, yields null.
            byte[] body = ReadValue(data, position, out position);
            if (body == null || body.Length == 0 || IsKeyword(body, 0, "endobj"))
            {
                return null;
            }
            return body;
        }

        /// <summary>
        /// The stream bytes of "N G obj &lt;&lt;...&gt;&gt; stream": length bytes after the end of line
        /// that follows the keyword, or fewer when the data ends first.
        /// </summary>
        public static byte[] GetStreamData(byte[] data, int length)
        {
            int position = SkipObjectHeader(data, 0);
            if (position < 0)
            {
                return null;
            }
            // The dictionary is stepped over by SkipObject, not parsed. The length argument is
            // whatever the caller took from its /Length entry.
            position = SkipObject(data, SkipWhitespace(data, position));
            position = SkipWhitespace(data, position);
            if (!IsKeyword(data, position, "stream"))
            {
                return null;
            }
            position += 6;
            // CR LF, a lone LF or a lone CR after the keyword is dropped. Only CR and LF are
            // stepped over, so any other byte that follows becomes the first data byte.
            if (position < data.Length && data[position] == 13)
            {
                position++;
            }
            if (position < data.Length && data[position] == 10)
            {
                position++;
            }
            // The length is clamped to what the data holds. With 100 bytes left and a length of
            // 120, the result has 100 bytes. A negative length gives an empty array.
            length = Math.Max(0, Math.Min(length, data.Length - position));
            byte[] result = new byte[length];
            Array.Copy(data, position, result, 0, length);
            return result;
        }

        /// <summary>
        /// Splits "[ ... ]" into its item tokens.
        /// </summary>
        public static ArrayList SplitArray(byte[] data)
        {
            ArrayList items = new ArrayList();
            int position = SkipWhitespace(data, 0);
            // Data not starting with '[' (after whitespace and comments) gives an empty list. If
            // ']' is missing, the list ends at the end of the data.
            if (position >= data.Length || data[position] != 91)
            {
                return items;
            }
            position++;
            while (true)
            {
                position = SkipWhitespace(data, position);
                if (position >= data.Length || data[position] == 93)
                {
                    break;
                }
                // ReadValue keeps "N G R" as one item, so "[1 0 R 2]" gives two items, "1 0 R" and
                // "2". Nested arrays and dictionaries come back whole.
                byte[] item = ReadValue(data, position, out position);
                if (item == null)
                {
                    break;
                }
                // An empty token is a stray closing delimiter such as ')' or '>'. Stepping one
                // byte keeps the loop moving forward.
                if (item.Length == 0)
                {
                    position++;
                    continue;
                }
                items.Add(item);
            }
            return items;
        }

        public static int[] ParseIntArray(byte[] data)
        {
            ArrayList items = SplitArray(data);
            int[] values = new int[items.Count];
            for (int i = 0; i < values.Length; i++)
            {
                // Each item gives its first integer: "[3 0 R 4]" gives {3, 4}, and "2.7" gives 2.
                // An item that does not start with a number, such as a name or string, throws
                // StreamFilterException.
                values[i] = GetObjectNumber((byte[]) items[i]);
            }
            return values;
        }

        /// <summary>
        /// Reads the entries of "&lt;&lt; ... &gt;&gt;" into a cache keyed by name ("/Type"), each value
        /// as a token. Entries go into the given cache, or a new one when it is null.
        /// </summary>
        public static PdfCache ParseDictionaryEntries(byte[] data, PdfCache entries)
        {
            if (entries == null)
            {
                entries = new PdfCache();
            }
            int position = SkipWhitespace(data, 0);
            // Data not starting with "<<" leaves the cache as it came.
            if (position + 1 >= data.Length || data[position] != 60 || data[position + 1] != 60)
            {
                return entries;
            }
            position += 2;
            while (true)
            {
                position = SkipWhitespace(data, position);
                // A single '>' ends the loop, so the first byte of ">>" closes the dictionary.
                // Nested dictionaries never reach this point, because each value is read whole.
                if (position >= data.Length || data[position] == 62)
                {
                    break;
                }
                if (data[position] != 47)
                {
                    // Not a key: step over the stray token.
                    position = Math.Max(position + 1, SkipObject(data, position));
                    continue;
                }
                // The key keeps its slash, which is why entries are looked up as "/Type".
                byte[] key = ReadToken(data, position, out position);
                position = SkipWhitespace(data, position);
                // A key with no value before the end is dropped.
                if (position >= data.Length || data[position] == 62)
                {
                    break;
                }
                // "/Parent 3 0 R" stores "3 0 R". A dictionary value keeps its whole "<<...>>"
                // text, and a string value keeps its marker byte.
                byte[] value = ReadValue(data, position, out position);
                if (value == null)
                {
                    break;
                }
                if (value.Length == 0)
                {
                    position++;
                    continue;
                }
                entries[Encoding.ASCII.GetString(key)] = value;
            }
            return entries;
        }

        /// <summary>
        /// Steps over the token at position.
        /// </summary>
        public static void SkipToken(byte[] data, int start, out int position)
        {
            ReadToken(data, start, out position);
        }

        /// <summary>
        /// The whole "&lt;&lt; ... &gt;&gt;" at position, nested dictionaries and strings included.
        /// </summary>
        public static byte[] ReadDictionaryBytes(byte[] data, int start, out int position)
        {
            // Leading whitespace and comments are skipped. If no "<<" stands there, SkipObject
            // still steps over whatever token does, and that token is returned.
            start = SkipWhitespace(data, start);
            position = SkipObject(data, start);
            return Slice(data, start, position);
        }

        /// <summary>
        /// Reads the next token; null at the end of the data. A stray closing delimiter gives an
        /// empty token and is left for the caller to step over.
        /// </summary>
        internal static byte[] ReadToken(byte[] data, int start, out int position)
        {
            // Comments are skipped along with whitespace.
            position = SkipWhitespace(data, start);
            if (position >= data.Length)
            {
                return null;
            }
            int begin = position;
            switch (data[position])
            {
                case 40:
                    // The result starts with '(' and holds the decoded bytes, without the closing
                    // paren.
                    return ReadLiteralString(data, position, out position);
                case 60:
                    if (position + 1 < data.Length && data[position + 1] == 60)
                    {
                        // Dictionaries come back as raw text, undecoded.
                        position = SkipObject(data, position);
                        return Slice(data, begin, position);
                    }
                    return ReadHexString(data, position, out position);
                case 91:
                    position = SkipObject(data, position);
                    return Slice(data, begin, position);
                // Stray closers, and '{' too, give an empty token with position left on the byte.
                // That is why callers step one byte when they get an empty token.
                case 41:
                case 62:
                case 93:
                case 123:
                case 125:
                    return new byte[0];
                case 47:
                    // The slash is itself a delimiter. It is passed before the loop so that a name
                    // does not end at its own first byte and read as empty.
                    position++;
                    break;
            }
            // Numbers, keywords and the rest of a name run until whitespace or a delimiter, so
            // "/Type/Page" yields "/Type" first.
            while (position < data.Length && !IsWhitespace(data[position]) && !IsDelimiter(data[position]))
            {
                position++;
            }
            return Slice(data, begin, position);
        }

        /// <summary>
        /// Like ReadToken, but "N G R" comes back as one token.
        /// </summary>
        private static byte[] ReadValue(byte[] data, int start, out int position)
        {
            // After an integer token, two more tokens are looked ahead at. Only when they are an
            // integer and "R" does the span come back as one token. Otherwise position stays after
            // the first token, so "3 0 obj" and "[1 2 3]" are read one number at a time.
            byte[] token = ReadToken(data, start, out position);
            if (token != null && token.Length > 0 && IsInteger(token))
            {
                int next;
                byte[] generation = ReadToken(data, position, out next);
                if (generation != null && IsInteger(generation))
                {
                    byte[] keyword = ReadToken(data, next, out next);
                    if (keyword != null && keyword.Length == 1 && keyword[0] == 82)
                    {
                        // The slice keeps the bytes as written, with the spacing between the
                        // parts, for example "12  0 R".
                        byte[] reference = Slice(data, SkipWhitespace(data, start), next);
                        position = next;
                        return reference;
                    }
                }
            }
            return token;
        }

        private static byte[] ReadLiteralString(byte[] data, int start, out int position)
        {
            MemoryStream output = new MemoryStream();
            output.WriteByte(40);
            // Unescaped parentheses nest: "(a(b)c)" gives "(a(b)c" and ends after the last ')'.
            int depth = 1;
            position = start + 1;
            while (position < data.Length)
            {
                byte current = data[position++];
                if (current == 92)
                {
                    if (position >= data.Length)
                    {
                        // A backslash as the last byte ends the string.
                        break;
                    }
                    byte escaped = data[position++];
                    switch (escaped)
                    {
                        case 110: output.WriteByte(10); break;
                        case 114: output.WriteByte(13); break;
                        case 116: output.WriteByte(9); break;
                        case 98: output.WriteByte(8); break;
                        case 102: output.WriteByte(12); break;
                        case 13:
                            // A backslash at the end of a line continues the string.
                            if (position < data.Length && data[position] == 10)
                            {
                                position++;
                            }
                            break;
                        case 10:
                            // A lone LF after a backslash is also a line continuation and adds
                            // nothing.
                            break;
                        default:
                            // Octal escapes take one to three digits: "\101" gives 65, and "\5x"
                            // gives 5 followed by 'x'.
                            if (escaped >= 48 && escaped <= 55)
                            {
                                int code = escaped - 48;
                                for (int i = 0; i < 2 && position < data.Length && data[position] >= 48 && data[position] <= 55; i++)
                                {
                                    code = code * 8 + (data[position++] - 48);
                                }
                                output.WriteByte((byte) code);
                            }
                            else
                            {
                                // Any other escaped byte stands for itself, so "\(" and "\\" give
                                // '(' and '\'.
                                output.WriteByte(escaped);
                            }
                            break;
                    }
                    continue;
                }
                if (current == 40)
                {
                    depth++;
                }
                else if (current == 41)
                {
                    depth--;
                    if (depth == 0)
                    {
                        break;
                    }
                }
                else if (current == 13)
                {
                    // An end of line inside a string reads as a single line feed.
                    if (position < data.Length && data[position] == 10)
                    {
                        position++;
                    }
                    // CR LF and a lone CR both become one LF; a lone LF passes through unchanged.
                    current = 10;
                }
                output.WriteByte(current);
            }
            // A string with no balancing ')' runs to the end of the data, leaving position at
            // data.Length.
            return output.ToArray();
        }

        /// <summary>
        /// The digits up to the closing '&gt;' are read as the ASCIIHex filter reads them.
        /// </summary>
        private static byte[] ReadHexString(byte[] data, int start, out int position)
        {
            // The first '>' after the '<' ends the string. If there is none, the string runs to
            // the end of the data.
            int end = Array.IndexOf(data, (byte) 62, start + 1);
            if (end < 0)
            {
                end = data.Length;
            }
            byte[] decoded = PdfStreamFilters.StreamFilters.AsciiHexDecode(Slice(data, start + 1, end));
            byte[] token = new byte[decoded.Length + 1];
            // The '#' (35) marker lets GetTokenKind class the token as a string.
            token[0] = 35;
            Array.Copy(decoded, 0, token, 1, decoded.Length);
            // Position ends just past the '>', or at the end when there was none.
            position = Math.Min(end + 1, data.Length);
            return token;
        }

        /// <summary>
        /// Index just past the object at start: a string, array or dictionary with all it nests,
        /// or a plain token.
        /// </summary>
        private static int SkipObject(byte[] data, int start)
        {
            if (start >= data.Length)
            {
                return start;
            }
            int position;
            byte first = data[start];
            if (first == 40)
            {
                ReadLiteralString(data, start, out position);
                return position;
            }
            bool isDictionary = first == 60 && start + 1 < data.Length && data[start + 1] == 60;
            if (first == 60 && !isDictionary)
            {
                ReadHexString(data, start, out position);
                return position;
            }
            if (first != 91 && !isDictionary)
            {
                ReadToken(data, start, out position);
                // The Max guarantees at least one byte of progress, even for a stray closer that
                // ReadToken leaves unmoved.
                return Math.Max(position, start + 1);
            }
            // Arrays and dictionaries are scanned by depth: '[' and '<<' count up, ']' and '>>'
            // count down. Strings inside are skipped whole, so brackets within them do not count.
            // For "<< /A [1 2] >>", depth rises to 1 at '<<' and 2 at '[', falls back to 1 at ']',
            // and the scan stops after '>>' at 0.
            int depth = 0;
            position = start;
            while (position < data.Length)
            {
                byte current = data[position];
                if (current == 40)
                {
                    ReadLiteralString(data, position, out position);
                    continue;
                }
                if (current == 37)
                {
                    // SkipWhitespace steps to the end of the comment line, so brackets inside a
                    // comment do not count.
                    position = SkipWhitespace(data, position);
                    continue;
                }
                if (current == 60)
                {
                    if (position + 1 < data.Length && data[position + 1] == 60)
                    {
                        depth++;
                        position += 2;
                    }
                    else
                    {
                        ReadHexString(data, position, out position);
                    }
                    continue;
                }
                // A single '>' outside a hex string is just an ordinary byte.
                if (current == 62 && position + 1 < data.Length && data[position + 1] == 62)
                {
                    depth--;
                    position += 2;
                }
                else if (current == 91)
                {
                    depth++;
                    position++;
                }
                else if (current == 93)
                {
                    depth--;
                    position++;
                }
                else
                {
                    position++;
                }
                // Only the bracket count matters, not which kind closes. The scan ends as soon as
                // the outermost bracket closes; if it never does, the scan runs to the end of the
                // data.
                if (depth <= 0)
                {
                    break;
                }
            }
            return position;
        }

        /// <summary>
        /// Position after the "N G obj" at start, or -1 when none stands there.
        /// </summary>
        private static int SkipObjectHeader(byte[] data, int start)
        {
            if (data == null)
            {
                return -1;
            }
            int position = SkipSpaces(data, start);
            // The shape is the same as IsReference, with "obj" in place of "R". "4 0 obj<<"
            // matches because a delimiter may follow obj, and the result is the index of the '<'.
            if (ScanDigits(data, ref position) && SkipSeparator(data, ref position) && ScanDigits(data, ref position) && SkipSeparator(data, ref position) && IsKeyword(data, position, "obj"))
            {
                return position + 3;
            }
            return -1;
        }

        /// <summary>
        /// Skips whitespace and comments.
        /// </summary>
        private static int SkipWhitespace(byte[] data, int position)
        {
            while (position < data.Length)
            {
                if (data[position] == 37)
                {
                    // A comment runs to the next CR or LF; the line end itself is then taken as
                    // whitespace on the next pass.
                    while (position < data.Length && data[position] != 10 && data[position] != 13)
                    {
                        position++;
                    }
                }
                else if (IsWhitespace(data[position]))
                {
                    position++;
                }
                else
                {
                    break;
                }
            }
            return position;
        }

        /// <summary>
        /// Skips whitespace only: a comment where a token kind or a number is read means the
        /// data holds neither.
        /// </summary>
        private static int SkipSpaces(byte[] data, int position)
        {
            while (position < data.Length && IsWhitespace(data[position]))
            {
                position++;
            }
            return position;
        }

        private static bool ScanDigits(byte[] data, ref int position)
        {
            int start = position;
            // Only decimal digits count; a sign or a dot stops the scan.
            while (position < data.Length && data[position] >= 48 && data[position] <= 57)
            {
                position++;
            }
            return position > start;
        }

        private static bool SkipSeparator(byte[] data, ref int position)
        {
            int start = position;
            // At least one whitespace byte is needed; comments do not count.
            position = SkipSpaces(data, position);
            return position > start;
        }

        /// <summary>
        /// True when the keyword stands at position and is not the start of a longer token.
        /// </summary>
        private static bool IsKeyword(byte[] data, int position, string keyword)
        {
            if (position + keyword.Length > data.Length)
            {
                return false;
            }
            for (int i = 0; i < keyword.Length; i++)
            {
                // Bytes are compared with the keyword's characters one by one, so the match is
                // exact and case-sensitive.
                if (data[position + i] != keyword[i])
                {
                    return false;
                }
            }
            int end = position + keyword.Length;
            // At the end of the data the keyword counts as complete, so "stream" in the last six
            // bytes matches.
            return end == data.Length || IsWhitespace(data[end]) || IsDelimiter(data[end]);
        }

        private static bool IsInteger(byte[] token)
        {
            int position = 0;
            // Only an all-digit token passes: "12" does, while "-1", "1.0" and an empty token do
            // not.
            return ScanDigits(token, ref position) && position == token.Length;
        }

        private static byte[] Slice(byte[] data, int start, int end)
        {
            // An end before the start gives an empty array rather than a negative size.
            byte[] result = new byte[Math.Max(0, end - start)];
            Array.Copy(data, start, result, 0, result.Length);
            return result;
        }
    }
}
