using System;
using System.IO;

namespace ElviRa.Module.ApiRateLimit {
	/// <summary>
	/// A response filter that passes every write on to the wrapped stream and counts the bytes;
	/// Length is the number of bytes written so far.
	/// </summary>
	public class CountingStreamWrapper : Stream {
		private readonly Stream _inner;
		private long _written;

		public CountingStreamWrapper(Stream inner) {
			_inner = inner;
		}

		public override bool CanRead => false;
		public override bool CanSeek => false;
		public override bool CanWrite => true;
		public override long Length => _written;

		public override long Position {
			get => _written;
			set => throw new NotSupportedException();
		}

		public override void Write(byte[] buffer, int offset, int count) {
			_inner.Write(buffer, offset, count);
			_written += count;
		}

		public override void Flush() => _inner.Flush();

		public override void Close() {
			_inner.Close();
			base.Close();
		}

		public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
		public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
		public override void SetLength(long value) => throw new NotSupportedException();
	}
}
