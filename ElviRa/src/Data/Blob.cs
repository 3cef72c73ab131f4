/*
 * Describes a stored blob: its data stream, a copy-out method, size, cache key and settable
 * content type.
 */
using System.IO;

namespace ElviRa.Data
{
    public interface Blob
    {
        void ReadTo(Stream destination);
        Stream Data { get; }
        int Size { get; }
        string CacheKey { get; }
        string ContentType { get; set; }
    }
}
