/*
 * Holds the byte source used to read a profile's tag table, along with a Loaded flag and lists for
 * tags and entries.
 */
using System.Collections;

namespace Crypto
{
	internal class TagTable
	{
		internal bool Loaded;
		private System.Collections.ArrayList tags;
		private System.Collections.ArrayList entries;
		private readonly ErrorTypes.ByteSource source;
		internal TagTable(ErrorTypes.ByteSource source)
		{
			this.source = source;
		}
	}
}
