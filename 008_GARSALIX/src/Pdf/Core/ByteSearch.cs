/*
 * Finds byte patterns in byte arrays. Search slides a window using the skip table from
 * BuildSkipTable, compares each window from its last byte backwards and returns the start of the
 * last match. IndexOf tries every start in turn and returns the first match.
 */
namespace Pdf.Core
{
    #region Class ByteSearch
    internal class ByteSearch
    {
        #region Constructors
        public ByteSearch()
        {
        }
        #endregion		
        #region Methods
        /// <summary>
        /// Pattern must be non-empty and no longer than data, since the first comparison reads
        /// data[pattern.Length - 1]. Pattern "ab" in "xabab" records matches at 1 and 3 and returns
        /// 3; with no match the result is -1.
        /// </summary>
        public static int Search(byte[] pattern, byte[] data)	
        {
            int[] skipTable = BuildSkipTable(pattern);
            int patternLength = pattern.Length;
            int dataLength = data.Length;
            int position = patternLength;
            int patternIndex = position;
            System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
            while (true)
            {
                if (data[position - 1] == pattern[patternIndex - 1])
                {
                    position--;
                    patternIndex--;
                }
                else
                {
                    // On a mismatch, shift by whichever is larger: the skip for the mismatching
                    // byte or the number of bytes already matched plus one.
                    if ((patternLength - patternIndex) + 1 > skipTable[data[position - 1]])
                    {
                        position += (patternLength - patternIndex) + 1;
                    }
                    else
                    {
                        position += skipTable[data[position - 1]];
                    }
                    patternIndex = patternLength;
                }

                if ((patternIndex >= 1) && (position <= dataLength))
                {
                    continue;
                }
                if (position >= dataLength)
                {
                    break;
                }

                // position is the start of the match here, because it moved back once for each
                // matched byte.
                list.Add(position);
                patternIndex = patternLength;
                // The next window starts one byte later, so overlapping matches are found: after
                // matching "aa" at 0 in "aaa", the next match is at 1.
                position = position + patternLength + 1;
                if (position > dataLength)
                {
                    break;
                }
            }

            if (list.Count > 0)
            {
                return list[list.Count - 1];
            }

            return -1;
        }
        /// <summary>
        /// The start index of the first occurrence of pattern in data, or -1; data shorter than
        /// the pattern has none.
        /// </summary>
        internal static int IndexOf(byte[] pattern, byte[] data)
        {
            for (int start = 0; start + pattern.Length <= data.Length; start++)
            {
                int i = 0;
                while (i < pattern.Length && data[start + i] == pattern[i])
                {
                    i++;
                }
                if (i == pattern.Length)
                {
                    return start;
                }
            }
            return -1;
        }
        /// <summary>
        /// Maps each byte to the distance from its last occurrence to the end of the pattern;
        /// absent bytes get the full length. For "abca" this gives a 0, b 2, c 1 and 4 for every
        /// other byte.
        /// </summary>
        private static int[] BuildSkipTable(byte[] pattern)	
        {	
            int[] numArray = new int[0x100];
            for (int i = 0; i < 0x100; i++)
            {
                numArray[i] = pattern.Length;
            }
            for (int j = 1; j <= pattern.Length; j++)
            {
                numArray[pattern[j - 1]] = pattern.Length - j;
            }
            return numArray;
        }
        #endregion
    }
    #endregion
}
