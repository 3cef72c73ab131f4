/*
 * Saves a stream of a given size and content type as a blob, and retrieves blobs by string or
 * byte-array key.
 */
using System.IO;
using ElviRa.Data;

namespace ElviRa.BlobStore
{
    public interface IBlobStore
    {
        BlobIdentity Save(Stream stream, int size, string contentType);
        Blob Retrieve(string key);
        Blob Retrieve(byte[] key);
    }
}
