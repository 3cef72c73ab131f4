using System.IO;

namespace ElviRa
{
	/// <summary>
	/// Copies what remains of one stream into another.
	/// </summary>
	internal static class StreamCopier
	{
		public static void CopyStream(Stream source, Stream destination)
		{
			source.CopyTo(destination);
		}
	}
}
