/*
 * Parses the text of a CMap stream into code ranges and character mappings, then uses them to turn
 * byte strings into text. Create scans from the first begin keyword and collects operand tokens
 * until the matching end keyword. It builds CodeRange objects from codespace blocks and
 * CharMapping objects from range and char blocks, and files each mapping under the range that
 * holds its source code. DecodeText finds a range for each leading byte, matches a mapping and
 * appends the mapped characters; when nothing matches it falls back to a glyph-name or two-byte
 * lookup. Code spaces must be parsed before their mappings, because a mapping is attached to the
 * ranges that exist when its block ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using Pdf.Core;

namespace PdfFonts
{
	internal class CMap
	{
		private CodeRange[] codeRanges;
		/// <summary>
		/// Starts with one two-byte range from 0 to 65535, so mappings and decoding still work when
		/// the data declares no code space.
		/// </summary>
		protected CMap()
		{
			CodeRange range = new CodeRange();
			range.SetCodeLength(2);
			range.SetStartCode(new byte[2]);
			byte[] endCode = new byte[2];
			endCode[0] = 255;
			endCode[1] = 255;
			range.SetEndCode(endCode);
			// SetStartCode and SetEndCode do not compute the numeric values, so they are derived
			// here.
			range.ComputeValues();
			this.codeRanges = new CodeRange[]
			{
				range
			};
		}
		[SpecialName]
		internal CodeRange[] GetCodeRanges()
		{
			return this.codeRanges;
		}
		[SpecialName]
		internal void SetCodeRanges(CodeRange[] ranges)
		{
			this.codeRanges = ranges;
		}
		internal static CMap Create(byte[] data)
		{
			CMap cmap = new CMap();
			bool beginCodeSpace = false;
			bool endCodeSpace = false;
			bool beginCidRange = false;
			bool endCidRange = false;
			bool beginBfRange = false;
			bool endBfRange = false;
			bool beginCidChar = false;
			bool endCidChar = false;
			bool beginBfChar = false;
			bool endBfChar = false;
			// Collects every codespace range parsed so far and is never cleared, so each later
			// codespace block adds to the earlier ranges.
			ArrayList ranges = new ArrayList();
			ArrayList operands = new ArrayList();
			int position = 0;
			// Parsing starts at the earliest of the five begin keywords. A missing keyword becomes
			// int.MaxValue so it never wins the Math.Min, and if none is found the default range
			// is returned.
			int codeSpacePos = ByteSearch.IndexOf(Encoding.UTF8.GetBytes("begincodespacerange"), data);
			if (codeSpacePos == -1)
			{
				codeSpacePos = 2147483647;
			}
			int cidRangePos = ByteSearch.IndexOf(Encoding.UTF8.GetBytes("begincidrange"), data);
			if (cidRangePos == -1)
			{
				cidRangePos = 2147483647;
			}
			int bfRangePos = ByteSearch.IndexOf(Encoding.UTF8.GetBytes("beginbfrange"), data);
			if (bfRangePos == -1)
			{
				bfRangePos = 2147483647;
			}
			int cidCharPos = ByteSearch.IndexOf(Encoding.UTF8.GetBytes("begincidchar"), data);
			if (cidCharPos == -1)
			{
				cidCharPos = 2147483647;
			}
			int bfCharPos = ByteSearch.IndexOf(Encoding.UTF8.GetBytes("beginbfchar"), data);
			if (bfCharPos == -1)
			{
				bfCharPos = 2147483647;
			}
			position = Math.Min(Math.Min(Math.Min(codeSpacePos, cidRangePos), Math.Min(bfRangePos, cidCharPos)), bfCharPos);
			if (position < 2147483647)
			{
				byte[] token = ByteIntReader.ReadToken(data, position, out position);
				while (token != null)
				{
					if (token.Length > 0)
					{
						// Only tokens that start with ASCII 'b' or 'e' are compared with the
						// keywords, and each such token reassigns all ten flags.
						if (token[0] == 98 || token[0] == 101)
						{
							string keyword = Encoding.ASCII.GetString(token);
							beginCodeSpace = (keyword == "begincodespacerange");
							endCodeSpace = (keyword == "endcodespacerange");
							beginCidRange = (keyword == "begincidrange");
							endCidRange = (keyword == "endcidrange");
							beginBfRange = (keyword == "beginbfrange");
							endBfRange = (keyword == "endbfrange");
							beginCidChar = (keyword == "begincidchar");
							endCidChar = (keyword == "endcidchar");
							beginBfChar = (keyword == "beginbfchar");
							endBfChar = (keyword == "endbfchar");
							// A begin keyword clears the operands, which drops the entry count
							// that comes before it, and the keyword itself is not stored.
							if (beginCodeSpace || beginCidRange || beginBfRange || beginCidChar || beginBfChar)
							{
								operands.Clear();
								beginBfChar = false;
								beginCidChar = false;
								beginBfRange = false;
								beginCidRange = false;
								beginCodeSpace = false;
								token = ByteIntReader.ReadToken(data, position, out position);
								continue;
							}
						}
					}
					else
					{
						position++;
					}
					if (endCodeSpace)
					{
						// Operands pair up as start and end codes, and an odd leftover is ignored.
						// A pair is skipped if the start is empty or the end is shorter than the
						// start.
						for (int i = 0; i + 1 < operands.Count; i += 2)
						{
							byte[] startCode = (byte[])operands[i];
							byte[] endCode = (byte[])operands[i + 1];
							if (startCode.Length == 0 || endCode.Length < startCode.Length)
							{
								continue;
							}
							CodeRange range = new CodeRange();
							// Byte 0 of each operand token is not part of the code, so a
							// three-byte token gives a two-byte code; the end code is cut to the
							// start's length.
							range.SetCodeLength(startCode.Length - 1);
							range.SetStartCode(new byte[range.GetCodeLength()]);
							range.SetEndCode(new byte[range.GetCodeLength()]);
							for (int j = 1; j < startCode.Length; j++)
							{
								range.GetStartCode()[j - 1] = startCode[j];
								range.GetEndCode()[j - 1] = endCode[j];
							}
							range.ComputeValues();
							ranges.Add(range);
						}
						endCodeSpace = false;
						// The range table is replaced at the end of each codespace block with all
						// ranges collected so far.
						cmap.SetCodeRanges((CodeRange[])ranges.ToArray(typeof(CodeRange)));
					}
					// Range blocks read operands as triples of source start, source end and
					// target, and cid and bf blocks are handled alike.
					if (endCidRange || endBfRange)
					{
						endBfRange = false;
						endCidRange = false;
						for (int k = 0; k + 2 < operands.Count; k += 3)
						{
							byte[] sourceStart = (byte[])operands[k];
							byte[] sourceEnd = (byte[])operands[k + 1];
							byte[] target = (byte[])operands[k + 2];
							if (sourceStart.Length == 0 || sourceEnd.Length < sourceStart.Length || target.Length == 0)
							{
								continue;
							}
							CharMapping mapping = CMap.CreateMapping(sourceStart, sourceEnd, target);
							// A mapping that fits no range is dropped. When only one range exists,
							// that range takes every mapping.
							CodeRange owner = CMap.FindRange(cmap.GetCodeRanges(), mapping);
							if (owner != null)
							{
								owner.GetMappings().Add(mapping);
							}
						}
					}
					if (endCidChar || endBfChar)
					{
						endBfChar = false;
						endCidChar = false;
						for (int l = 0; l + 1 < operands.Count; l += 2)
						{
							byte[] source = (byte[])operands[l];
							byte[] target = (byte[])operands[l + 1];
							if (source.Length == 0 || target.Length == 0)
							{
								continue;
							}
							CharMapping mapping = CMap.CreateMapping(source, source, target);
							CodeRange owner = CMap.FindRange(cmap.GetCodeRanges(), mapping);
							if (owner != null)
							{
								owner.GetMappings().Add(mapping);
							}
						}
					}
					// End keywords are stored here like other tokens until the next begin clears
					// them.
					operands.Add(token);
					token = ByteIntReader.ReadToken(data, position, out position);
				}
			}
			return cmap;
		}
		/// <summary>
		/// Builds one mapping from a source range and its target token, choosing the form by the
		/// target's first byte. ASCII '#' gives 16-bit codes from the bytes that follow, '[' gives
		/// one group of codes per array element, and anything else is read as a decimal number. All
		/// codes share one flat list, and the offsets list, starting at 0, records where each group
		/// ends.
		/// </summary>
		private static CharMapping CreateMapping(byte[] sourceStart, byte[] sourceEnd, byte[] target)
		{
			CharMapping mapping = new CharMapping();
			List<int> list = new List<int>();
			List<int> list2 = new List<int>();
			list2.Add(0);
			if (target[0] == 35)
			{
				int num = 0;
				int num2 = 1;
				// A two-byte token holds one one-byte code and adds no group boundary, leaving the
				// offsets as [0]; DecodeText then uses that single code directly.
				if (target.Length == 2)
				{
					list.Add((int)target[1]);
				}
				else
				{
					// Bytes after the marker pair up big-endian, so 0x00 0x66 0x00 0x69 gives the
					// codes 102 and 105 as one group. An unpaired last byte is not stored.
					num2 = 256;
					num = 0;
					for (int i = 1; i < target.Length; i++)
					{
						num += (int)target[i] * num2;
						num2 /= 256;
						if (i % 2 == 0)
						{
							list.Add(num);
							num2 = 256;
							num = 0;
						}
					}
					list2.Add(list.Count);
				}
			}
			else
			{
				if (target[0] == 91)
				{
					// Each array element becomes one group, so element n serves the source code n
					// places above the range start.
					ArrayList arrayList = ByteIntReader.SplitArray(target);
					for (int j = 0; j < arrayList.Count; j++)
					{
						byte[] array = (byte[])arrayList[j];
						int num3 = 0;
						int num4 = 1;
						int num5 = 1;
						// Element bytes after the first are combined two at a time from the end
						// into 16-bit values, and only complete pairs produce a code.
						for (int k = array.Length - 1; k >= 1; k--)
						{
							num3 += (int)array[k] * num4;
							num4 *= 256;
							if (num5 % 2 == 0)
							{
								if (array.Length <= 3)
								{
									list.Add(num3);
								}
								else
								{
									list.Insert(0, num3);
								}
								num3 = 0;
								num4 = 1;
							}
							num5++;
						}
						list2.Add(list.Count);
					}
				}
				else
				{
					int num6 = 0;
					int num7 = 1;
					// Each byte is taken as an ASCII digit, so "123" gives 1*100 + 2*10 + 3 = 123.
					for (int l = target.Length - 1; l >= 0; l--)
					{
						num6 += (int)(target[l] - 48) * num7;
						num7 *= 10;
					}
					list.Add(num6);
					list2.Add(list.Count);
				}
			}
			mapping.SetTargetCodes(list.ToArray());
			mapping.SetTargetOffsets(list2.ToArray());
			// The source end bytes go into the target start field, and byte 0 is dropped from both
			// bounds as in codespace parsing.
			mapping.SetSourceStart(new byte[sourceStart.Length - 1]);
			mapping.SetTargetStart(new byte[sourceEnd.Length - 1]);
			for (int m = 1; m < sourceStart.Length; m++)
			{
				mapping.GetSourceStart()[m - 1] = sourceStart[m];
				mapping.GetTargetStart()[m - 1] = sourceEnd[m];
			}
			// The setters computed values before these arrays were filled in, so the values are
			// recomputed here.
			mapping.ComputeValues();
			return mapping;
		}
		/// <summary>
		/// Returns the first range of equal code length whose per-byte bounds hold the mapping's
		/// source start; failing that, its numeric values must fit. For range
		/// &lt;8140&gt;..&lt;9FFC&gt;, source &lt;8A40&gt; matches byte-wise, since 0x8A lies
		/// within 0x81..0x9F and 0x40 within 0x40..0xFC. A lone range is returned even without a
		/// match, and no match among several ranges gives null.
		/// </summary>
		private static CodeRange FindRange(CodeRange[] ranges, CharMapping mapping)
		{
			int i;
			for (i = 0; i < ranges.Length; i++)
			{
				if (ranges[i].GetCodeLength() == mapping.GetSourceStart().Length)
				{
					bool flag = true;
					for (int j = 0; j < ranges[i].GetCodeLength(); j++)
					{
						if (mapping.GetSourceStart()[j] < ranges[i].GetStartCode()[j] || mapping.GetSourceStart()[j] > ranges[i].GetEndCode()[j])
						{
							flag = false;
							break;
						}
					}
					if (!flag)
					{
						flag = (mapping.GetSourceStartValue() >= ranges[i].GetStartValue() && mapping.GetSourceStartValue() <= ranges[i].GetEndValue());
					}
					if (flag)
					{
						break;
					}
				}
			}
			if (ranges.Length == 1)
			{
				return ranges[0];
			}
			if (i >= ranges.Length)
			{
				return null;
			}
			return ranges[i];
		}
		internal string[] GetNames()
		{
			return null;
		}
		/// <summary>
		/// Starts at index 1, so data[0] is never read as a code. The step num is the matched
		/// code's length, or 1 or 2 after a fallback. extraChars counts the characters that
		/// ligature expansion adds beyond one per code.
		/// </summary>
		internal string DecodeText(byte[] data, CMapEncoding encoding, string[] glyphNames, out int extraChars)
		{
			StringBuilder stringBuilder = new StringBuilder();
			extraChars = 0;
			int num = 1;
			for (int i = 1; i < data.Length; i += num)
			{
				CodeRange range = this.FindRange(data[i]);
				if (range != null)
				{
					// A range with no mappings goes straight to the fallback; otherwise the first
					// mapping whose bounds contain the code wins.
					bool flag = range.GetMappings().Count != 0;
					CharMapping mapping = null;
					for (int j = 0; j < range.GetMappings().Count; j++)
					{
						flag = true;
						mapping = (CharMapping)range.GetMappings()[j];
						for (int k = 0; k < mapping.GetSourceStart().Length; k++)
						{
							// Each code byte must lie between the matching bytes of the lower and
							// upper bounds, and running past the end of data rejects the mapping.
							if (i + k >= data.Length || data[i + k] < mapping.GetSourceStart()[k] || data[i + k] > mapping.GetTargetStart()[k])
							{
								flag = false;
								break;
							}
						}
						if (flag)
						{
							break;
						}
					}
					if (flag)
					{
						num = Math.Max(1, mapping.GetSourceStart().Length);
						int[] array = new int[1];
						int num2 = 1;
						for (int m = i + mapping.GetSourceStart().Length - 1; m >= i; m--)
						{
							array[0] += (int)data[m] * num2;
							num2 *= 256;
						}
						// The code's distance from the mapping start selects the result. With one
						// target code the distance is added to it, so bytes 00 43 in a mapping
						// starting at 0041 with target 0061 give 0x63. With several groups the
						// distance indexes a group through GetCodesAt.
						int num3 = array[0] - mapping.GetSourceStartValue();
						if (mapping.GetTargetCodes().Length == 1)
						{
							array[0] = num3 + mapping.GetTargetCodes()[0];
						}
						else
						{
							array = mapping.GetCodesAt(num3);
						}
						for (int n = 0; n < array.Length; n++)
						{
							// Ligature code points in the U+FB00 block are expanded into their
							// letters, counting one or two extra characters each.
							switch (array[n])
							{
							case 64256:
								stringBuilder.Append("ff");
								extraChars++;
								break;
							case 64257:
								stringBuilder.Append("fi");
								extraChars++;
								break;
							case 64258:
								stringBuilder.Append("fl");
								extraChars++;
								break;
							case 64259:
								stringBuilder.Append("ffi");
								extraChars += 2;
								break;
							case 64260:
								stringBuilder.Append("ffl");
								extraChars += 2;
								break;
							case 64262:
								stringBuilder.Append("st");
								extraChars++;
								break;
							default:
								stringBuilder.Append((char)array[n]);
								break;
							}
						}
						continue;
					}
				}
				// No mapping matched, so the step falls back to one byte and the output depends on
				// the encoding.
				num = 1;
				if (encoding == CMapEncoding.const_4 || encoding == CMapEncoding.const_3 || encoding == CMapEncoding.const_0 || encoding == CMapEncoding.const_2 || encoding == CMapEncoding.const_1)
				{
					// The byte indexes glyphNames, and that name's position in GlyphNames.string_1
					// selects a character from GlyphNames.ushort_0. Unknown names and out-of-range
					// bytes add nothing.
					if (data[i] < glyphNames.Length)
					{
						string key = glyphNames[(int)data[i]];
						int num4 = Array.IndexOf<string>(GlyphNames.string_1, key);
						if (num4 != -1 && num4 < GlyphNames.ushort_0.Length)
						{
							ushort value = GlyphNames.ushort_0[num4];
							stringBuilder.Append((char)value);
						}
					}
				}
				else if (encoding == CMapEncoding.const_6 || encoding == CMapEncoding.const_10 || encoding == CMapEncoding.const_8 || encoding == CMapEncoding.const_11 || encoding == CMapEncoding.const_14)
				{
					// These encodings read two bytes big-endian as one character and step by 2,
					// while a lone final byte adds nothing. Any other encoding skips the byte with
					// no output.
					if (i + 1 < data.Length)
					{
						int value2 = (int)data[i] * 256 + (int)data[i + 1];
						stringBuilder.Append((char)value2);
						num = 2;
					}
				}
			}
			return stringBuilder.ToString();
		}
		/// <summary>
		/// Compares only the first byte of each range's bounds with the leading byte. A lone range
		/// always matches, and no match among several ranges gives null.
		/// </summary>
		private CodeRange FindRange(byte code)
		{
			int i;
			for (i = 0; i < this.codeRanges.Length; i++)
			{
				if (this.codeRanges[i].GetStartCode()[0] <= code && this.codeRanges[i].GetEndCode()[0] >= code)
				{
					break;
				}
			}
			if (this.codeRanges.Length == 1)
			{
				return this.codeRanges[0];
			}
			if (i >= this.codeRanges.Length)
			{
				return null;
			}
			return this.codeRanges[i];
		}
	}
}
