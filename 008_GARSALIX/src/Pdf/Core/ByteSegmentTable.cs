/*
 * Splits one byte buffer into indexed segments. The first dataOffset bytes hold segmentCount pairs
 * of integers, and the second number of each pair is a segment's start counted from dataOffset.
 * SetData, SetSegmentCount and SetDataOffset must come before ParseOffsets, and ParseOffsets
 * before GetObjectData.
 */
using System;

using PdfStreamFilters;
using Pdf.Security;

namespace Pdf.Core
{
    internal class ByteSegmentTable
	{
		#region Variables
		private byte[] data;
        private int[] offsets;
        private int segmentCount = -1;
        private int dataOffset = -1;
		private string encodingName = "";
		#endregion
		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
        public ByteSegmentTable()
		{
			this.data = null;
		}
		#endregion

		public void SetData(byte[] value)
		{
			this.data = value;
		}
        public void SetSegmentCount(int value)
        {
            this.segmentCount = value;
        }
        public void SetDataOffset(int value)
        {
            this.dataOffset = value;
        }
		public string GetEncodingName()
		{
			return this.encodingName;
		}
		public void SetEncodingName(string value)
		{
			this.encodingName = value;
		}
		public void ParseOffsets()
		{
            if (data == null || dataOffset < 0 || dataOffset > data.Length)
                throw new PdfException("Invalid object stream data offset.");
            if (segmentCount < 0 || segmentCount > dataOffset)
                throw new PdfException("Invalid object stream object count.");

            offsets = new int[segmentCount * 2];

			byte[] header = new byte[dataOffset];
            Array.Copy(data, 0, header, 0, header.Length);
			int position = 0;
            for (int i = 0; i < this.segmentCount; i++)
			{
                // Each ReadInt call returns its number and sets position to where the next read
                // starts. Only the second number of each pair is used for slicing.
                offsets[2 * i] = ByteIntReader.ReadInt(header, position, out position);
                offsets[2 * i + 1] = ByteIntReader.ReadInt(header, position, out position);
			}
		}
		public byte[] GetObjectData(int index)
		{
			byte[] result = null;
            if (index < 0 || index >= segmentCount)
                throw new PdfException("Invalid object stream index.");
            int start = GetSegmentStart(index);
            // Segment i ends where segment i+1 starts, and the last one runs to the end of data.
            // With dataOffset 10 and starts 0 and 15, segment 0 covers bytes 10 to 24 and segment
            // 1 begins at byte 25.
            int end = index != segmentCount - 1 ? GetSegmentStart(index + 1) : data.Length;
            if (end < start)
                throw new PdfException("Invalid object stream offset.");
			result = new byte[end - start];
            Array.Copy(data, start, result, 0, result.Length);
			return result;
		}

        private int GetSegmentStart(int index)
        {
            int relative = offsets[index * 2 + 1];
            // A relative start must fall inside the bytes after the header.
            if (relative < 0 || relative > data.Length - dataOffset)
                throw new PdfException("Invalid object stream offset.");
            return relative + dataOffset;
        }
	}
}
