/*
 * Zip option enums and a factory contract for tagged extra data. Compression methods carry
 * explicit numeric codes.
 */
namespace ICSharpCode.SharpZipLib.Zip
{
	public enum CompressionMethod
	{
		Stored,
		Deflated = 8,
		Deflate64 = 9,
		BZip2 = 11,
		WinZipAES = 99
	}

	internal interface ITaggedDataFactory
	{
		/// <summary>
		/// Builds an ITaggedData for the given tag from count bytes of data, starting at offset.
		/// </summary>
		ITaggedData Create(short tag, byte[] data, int offset, int count);
	}

	public enum UseZip64
	{
		Off,
		On,
		Dynamic
	}
}

namespace ICSharpCode.SharpZipLib.Zip.Compression
{
	public enum DeflateStrategy
	{
		Default,
		Filtered,
		HuffmanOnly
	}
}
