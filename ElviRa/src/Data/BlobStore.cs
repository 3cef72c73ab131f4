/*
 * Two Blob implementations and an exception type. DataStoreBlob gets its bytes from an IDataStore
 * using its BlobInfo. It either streams them straight into a caller's stream, or keeps a
 * MemoryStream copy made on the first Data access. StreamBlob wraps a readable stream the caller
 * supplies and hands that same stream out. UniquenessException only carries a message and an
 * optional inner exception.
 */
using System;
using System.IO;
using ElviRa.Relational;

namespace ElviRa.Data {
    internal class DataStoreBlob : Blob {
        private readonly IDataStore _store;
        private readonly BlobInfo _info;
        /// <summary>
        /// Filled by the first Data access and reused after that; ReadTo never touches it.
        /// </summary>
        private MemoryStream _stream;

        public DataStoreBlob(IDataStore store, BlobInfo info) {
            _store = store;
            _info = info;
        }

        public int ID { get { return _info.ID; } }
        
        public void ReadTo(Stream destination) {
            if (!destination.CanWrite) {
                throw new ArgumentException("Cannot write to destination stream");
            }

            _store.ReadBlob(_info, destination);
        }

        // NOTE: This reads the stream into memory implicitly.
        public Stream Data {
            get {
                if (_stream == null) {
                    // Capacity is preset from the recorded size, so the copy usually needs no
                    // regrowth; a negative Size makes the MemoryStream constructor throw.
                    _stream = new MemoryStream(_info.Size);
                    _store.ReadBlob(_info, _stream);
                }
                // Rewound on every access because all callers share the one cached stream, and an
                // earlier reader may have left it at the end.
                _stream.Seek(0, SeekOrigin.Begin);
                return _stream;
            }
        }

        public int Size { get { return _info.Size; } }

        /// <summary>
        /// The invariant culture keeps the key independent of the thread's culture: an ID of 42
        /// gives "42".
        /// </summary>
        public string CacheKey { get { return _info.ID.ToString(System.Globalization.CultureInfo.InvariantCulture); }}

        public string ContentType { get; set; }
    }

    public class StreamBlob : Blob {
        private readonly Stream _source;
        private readonly int _size;

        /// <summary>
        /// Without a size, Size reports int.MaxValue.
        /// </summary>
        public StreamBlob(Stream source) : this(source, int.MaxValue) { }

        public StreamBlob(Stream source, int size) {
            if (!source.CanRead) {
                throw new ArgumentException("Cannot read from source stream");
            }
            
            _source = source;
            _size = size;
        }

        public void ReadTo(Stream destination) {
            StreamCopier.CopyStream(_source, destination);
        }

        /// <summary>
        /// Returns the source itself without rewinding, so its position is wherever earlier reads
        /// left it.
        /// </summary>
        public Stream Data { get { return _source; } }
        public int Size { get { return _size; } }
        /// <summary>
        /// Null because, unlike DataStoreBlob, there is no ID to build a key from.
        /// </summary>
        public string CacheKey { get { return null; } }
        public string ContentType { get; set; }
    }

    public class UniquenessException : Exception {
        public UniquenessException(string message) : base(message) { }
        public UniquenessException(string message, Exception inner) : base(message, inner) {}
    }
}
