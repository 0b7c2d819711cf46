/*
 * Decodes LZW-compressed bytes into a new MemoryStream. FilterChain fills a 4096-entry LzwTable in
 * Initialize, with codes 0–255 seeded as single bytes. Decode then pulls variable-width codes
 * through a BitReader, adds a table entry as each code arrives and writes each code's string to
 * the output. Each LzwTableEntry stores its string as a chain of last byte, length and the index
 * of the entry for the rest, so strings are rebuilt back to front. Decode always leaves the
 * table's finished flag set, so Initialize must run again before a second Decode yields any data.
 */
using System.IO;
using System.Security.Cryptography;
using Compression.BitIO;

namespace Compression.BitIO
{
    #region Class BitReader
    /// <summary>
    /// Reads bit fields from a byte stream, first bit highest, keeping the unread low bits of the
    /// last byte between calls.
    /// </summary>
    internal class BitReader
    {
        #region Instance Fields
        private Stream stream;
        /// <summary>
        /// Count of low-order bits of currentByte not yet returned; it starts at 0, so the first
        /// read fetches a fresh byte.
        /// </summary>
        private int bitsLeft;
        /// <summary>
        /// Last byte read from the stream, or -1 once ReadByte has reported the end.
        /// </summary>
        private int currentByte;
        #endregion

        #region Constructors
        internal BitReader(Stream source)
        {
            stream = source;
        }
        #endregion

        // Methods
        [System.Runtime.CompilerServices.SpecialName]
        internal bool IsAtEnd()
        {
            // Also true before any read, since bitsLeft starts at 0.
            return ((bitsLeft == 0) || (currentByte == -1));
        }

        /// <summary>
        /// Returns the next count bits as an unsigned number. For example, a first call with count
        /// 9 over bytes 0x80 0x40 takes all of 0x80 in the loop and the top bit of 0x40, giving
        /// (0x80 &lt;&lt; 1) | 0 = 256, and leaves 7 bits of 0x40 for the next call.
        /// </summary>
        internal int ReadBits(int count)
        {
            int num;
            if (count <= bitsLeft)
            {
                bitsLeft -= count;
                // Enough bits remain, so shift the wanted ones to the bottom and mask them; with
                // bitsLeft 7 and count 3, bitsLeft drops to 4 and bits 6 to 4 are returned.
                return ((currentByte >> bitsLeft) & ((((1 << count) - 1)))); 
            }
            else
            {
                // Otherwise the bits still left in the current byte become the high part of the
                // result.
                num = (((currentByte & ((1 << bitsLeft) - 1)))); 
                count -= bitsLeft;
                bitsLeft = 0;
                // Whole bytes are appended while more than 8 bits are still needed; exactly 8 goes
                // through the final step so that currentByte is refreshed.
                while (count > 8)
                {
                    num = (((num << 8) | ((byte)stream.ReadByte())));
                    count -= 8;
                }
                if (count > 0)
                {
                    // The last byte is kept so its unused low bits serve the next call. At end of
                    // stream it is -1, and because -1 >> n stays -1 the OR makes the whole result
                    // -1, which Decode treats as end of input.
                    currentByte = stream.ReadByte();
                    bitsLeft = 8 - count;
                    num = (((num << count) |  (currentByte >> bitsLeft))); 
                }
            }
            return num;
        }
    }
    #endregion
}

namespace Compression.Lzw
{
    #region Class LzwTableEntry
    /// <summary>
    /// One table entry, stored as a link: Value is the string's last byte, depth its length and
    /// prefix the index of the entry holding the rest (-1 for a single byte). The field named
    /// suffix holds the string's first byte.
    /// </summary>
    internal class LzwTableEntry
    {
        #region Instance Fields
        private int prefix;
        private ushort depth;
        private byte value;
        private byte suffix;
        #endregion

        #region Constructors
        internal LzwTableEntry()
        {
        }
        #endregion

        #region Properties
        [System.Runtime.CompilerServices.SpecialName]
        internal int GetPrefix()
        {
            return prefix;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal void SetPrefix(int newPrefix)
        {
            prefix = newPrefix;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal ushort GetDepth()
        {
            return depth;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal void SetDepth(ushort newDepth)
        {
            depth = newDepth;
        }

        internal byte Value
        {
            [System.Runtime.CompilerServices.SpecialName]
            get
            {
                return this.value;
            }
            [System.Runtime.CompilerServices.SpecialName]
            set
            {
                this.value = value;
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal byte GetSuffix()
        {
            return suffix;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal void SetSuffix(byte newSuffix)
        {
            suffix = newSuffix;
        }
        #endregion
    }
    #endregion



    #region Class FilterChain
    /// <summary>
    /// Owns one LzwTable and reuses it across Initialize calls; the constructor runs Initialize
    /// once, so the first Decode can start directly.
    /// </summary>
    internal class FilterChain
    {



        #region Instance Fields
        private LzwTable lzwTable;
        #endregion







        #region Constructors
        internal FilterChain(GARSALIX.Components.PDFEngine.PDFObjects.PdfDictionary decodeParameters)
        {
            this.Initialize(decodeParameters);
        }
        #endregion

        #region Methods

        // Methods
        internal void Initialize(GARSALIX.Components.PDFEngine.PDFObjects.PdfDictionary decodeParameters)
        {
            // The table is allocated only on the first call; later calls reset its contents in
            // place.
            if (lzwTable == null)
            {
                lzwTable = new LzwTable();
            }
            lzwTable.SetFinished(false);
            // EarlyChange is taken from the decode parameters, or 1 when no dictionary is given;
            // Decode subtracts it when deciding when to widen codes.
            lzwTable.SetEarlyChange((decodeParameters != null) ? decodeParameters.GetInt("/EarlyChange", 1) : 1);
            // Codes 0–255 stand for their own byte, with length 1 and no prefix.
            for (int i = 0; i < 256; i++)
            {
                lzwTable.GetEntries()[i].Value = ((byte)(((byte)i)));
                lzwTable.GetEntries()[i].SetSuffix((byte)(((byte)i)));
                lzwTable.GetEntries()[i].SetDepth((ushort)1);
                lzwTable.GetEntries()[i].SetPrefix(-1);
            }
            // Codes 256–4095 are cleared. Since nextCode starts and resets at 0x102, entries 256
            // (clear) and 257 (end of data) are never filled.
            for (int j = 0x100; j < 0x1000; j++)
            {
                lzwTable.GetEntries()[j].Value = 0;
                lzwTable.GetEntries()[j].SetSuffix(0);
                lzwTable.GetEntries()[j].SetDepth((ushort)0);
                lzwTable.GetEntries()[j].SetPrefix(-1);
            }
            // Decoding starts with 9-bit codes and no previous code (-1).
            lzwTable.SetCodeLength(9);
            lzwTable.SetPreviousCode(-1);
            lzwTable.SetNextFreeCode(0x102);
            lzwTable.SetOldCode(-1);
        }

        /// <summary>
        /// Decodes the whole input into a new stream. Code width, previous code and next free code
        /// live in locals seeded from the table and are not written back, so each call starts from
        /// the state Initialize set.
        /// </summary>
        internal MemoryStream Decode(MemoryStream input)
        {
            MemoryStream stream = new MemoryStream();
            int depth = 0;
            int codeLength = lzwTable.GetCodeLength();
            int code = lzwTable.GetPreviousCode();
            int oldCode = lzwTable.GetOldCode();
            int nextCode = lzwTable.GetNextFreeCode();
            BitReader reader = new BitReader(input);
            // Runs until finished is set: by end of input, by code 257 or by a code the table
            // cannot yet explain.
            while (!lzwTable.IsFinished())
            {
                code = reader.ReadBits(codeLength);
                // A read that runs past the end of the input yields -1, which ends decoding
                // without emitting anything for this pass.
                if (code < 0)
                {
                    lzwTable.SetFinished(true);
                }
                else if (code == 0x101)
                {
                    // Code 257 marks end of data.
                    lzwTable.SetFinished(true);
                }
                else if (code == 0x100)
                {
                    // Code 256 resets width and numbering. Old entries stay in the array but are
                    // not read before being rewritten, because a code above nextCode, or right
                    // after a reset any code above 255, stops decoding.
                    codeLength = 9;
                    nextCode = 0x102;
                    oldCode = -1;
                }
                else if ((code > nextCode) || ((oldCode == -1) && (code > 0xff)))
                {
                    // A code beyond the next free one, or a multi-byte code with no previous
                    // string to build from, stops decoding and keeps whatever was already written.
                    lzwTable.SetFinished(true);
                }
                else
                {
                    // The first code after start or a reset only outputs its byte, because there
                    // is no previous string to extend yet.
                    if (oldCode == -1)
                    {
                        oldCode = code;
                    }
                    else
                    {
                        // Once all 4096 codes are in use, no more entries are added, but codes are
                        // still decoded and oldCode still advances.
                        if (nextCode < lzwTable.GetEntries().Length)
                        {
                            // The new entry is the previous string plus one byte: it links to
                            // oldCode, inherits oldCode's first byte and is one byte longer.
                            lzwTable.GetEntries()[nextCode].SetPrefix(oldCode);
                            lzwTable.GetEntries()[nextCode].SetSuffix(lzwTable.GetEntries()[oldCode].GetSuffix());
                            lzwTable.GetEntries()[nextCode].SetDepth((ushort)(lzwTable.GetEntries()[oldCode].GetDepth() + 1));
                            if (code < nextCode)
                            {
                                // For a known code, that code's first byte becomes the new entry's
                                // last byte.
                                lzwTable.GetEntries()[nextCode].Value = lzwTable.GetEntries()[code].GetSuffix();
                            }
                            else if (code == nextCode)
                            {
                                // The code names the entry being built, so its last byte equals
                                // the previous string's first byte, which was just copied into
                                // suffix; previous string "ab" gives "aba".
                                lzwTable.GetEntries()[nextCode].Value = lzwTable.GetEntries()[nextCode].GetSuffix();
                            }
                            nextCode++;
                            // Widen the codes once nextCode passes the limit. With width 9 and
                            // EarlyChange 1 the limit is 512 - 1 - 1 = 510, so 10-bit codes start
                            // when nextCode reaches 511; with EarlyChange 0 they start at 512.
                            if (nextCode > (((1 << codeLength) - lzwTable.GetEarlyChange()) - 1))
                            {
                                codeLength++;
                                // 12 bits address all 4096 entries, so the width never grows past
                                // that.
                                if (codeLength > 12)
                                {
                                    codeLength = 12;
                                }
                            }
                        }
                        oldCode = code;
                    }
                    // A multi-byte string is written into the output buffer back to front by
                    // following prefix links from its last byte.
                    if (code > 0xff)
                    {
                        // depth is the string length; a 3-byte entry fills output[2], output[1]
                        // and output[0] in that order.
                        depth = lzwTable.GetEntries()[code].GetDepth();
                        lzwTable.SetOutputIndex(0);
                        lzwTable.SetOutputCount(depth);
                        do
                        {
                            lzwTable.GetOutput()[--depth] = lzwTable.GetEntries()[code].Value;
                            code = lzwTable.GetEntries()[code].GetPrefix();
                            // A single-byte entry has prefix -1, which ends the walk.
                            if (code < 0)
                            {
                                break;
                            }
                        }
                        while (depth > 0);
                    }
                    else
                    {
                        lzwTable.GetOutput()[0] = (byte)code;
                        lzwTable.SetOutputIndex(0);
                        lzwTable.SetOutputCount(1);
                    }
                    // Copies the buffered string to the result stream.
                    while (lzwTable.GetOutputIndex() < lzwTable.GetOutputCount())
                    {
                        stream.WriteByte(lzwTable.GetOutput()[lzwTable.GetOutputIndex()]);
                        lzwTable.SetOutputIndex(lzwTable.GetOutputIndex() + 1);
                    }
                }
            }
            // Rewinds so the caller reads the decoded bytes from the start.
            stream.Position = 0L;
            return stream;
        }


        #endregion
    }
    #endregion



    #region Class LzwTable
    /// <summary>
    /// Decoder state: the code table, EarlyChange, the finished flag and a scratch buffer with an
    /// index and count for the string being output. Entries are created once here and refilled by
    /// Initialize.
    /// </summary>
    internal class LzwTable
    {



        #region Instance Fields
        private bool finished;
        private int earlyChange;
        private int codeLength;
        private int previousCode;
        private int oldCode;
        private int nextFreeCode;
        private LzwTableEntry[] entries;
        private byte[] output;
        private int outputIndex;
        private int outputCount;
        #endregion







        #region Constructors
        internal LzwTable()
        {
            entries = new LzwTableEntry[0x1000];
            for (int i = 0; i < entries.Length; i++)
            {
                entries[i] = new LzwTableEntry();
            }
            // Holds one decoded string at a time.
            output = new byte[0x1001];
        }
        #endregion



        #region Properties

        [System.Runtime.CompilerServices.SpecialName]
        internal bool IsFinished()
        {
            return finished;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal void SetFinished(bool value)
        {
            finished = value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal int GetEarlyChange()
        {
            return earlyChange;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal void SetEarlyChange(int value)
        {
            earlyChange = value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal int GetCodeLength()
        {
            return codeLength;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal void SetCodeLength(int value)
        {
            codeLength = value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal int GetPreviousCode()
        {
            return previousCode;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal void SetPreviousCode(int value)
        {
            previousCode = value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal int GetOldCode()
        {
            return oldCode;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal void SetOldCode(int value)
        {
            oldCode = value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal int GetNextFreeCode()
        {
            return nextFreeCode;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal void SetNextFreeCode(int value)
        {
            nextFreeCode = value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal LzwTableEntry[] GetEntries()
        {
            return entries;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal byte[] GetOutput()
        {
            return output;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal int GetOutputIndex()
        {
            return outputIndex;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal void SetOutputIndex(int value)
        {
            outputIndex = value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal int GetOutputCount()
        {
            return outputCount;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal void SetOutputCount(int value)
        {
            outputCount = value;
        }
        #endregion
    }
    #endregion
}
