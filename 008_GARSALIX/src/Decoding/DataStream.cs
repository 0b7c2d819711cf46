using System.IO;

namespace Decoding
{
	/// <summary>
	/// The bytes of an embedded font program. Fonts are drawn with system fonts, so no font keeps
	/// one yet.
	/// </summary>
	internal class DataStream : MemoryStream
	{
	}
}
