/*
 * Describes a window of rows by start offset, page size and known total, and derives neighbouring
 * windows from it. Start 0 with size int.MaxValue counts as the default, and Token writes the
 * three numbers comma-separated in the order the string constructor reads them.
 */
using System;

namespace ElviRa {
	public class Paging {
		private int _start;
		private int _size;
		private int _total;

		public Paging() : this(0, int.MaxValue, 0) {}

		public Paging(int start, int size) : this(start, size, 0) {}

		public Paging(int start, int size, int total) {
			if(start < 0) {
				throw new ArgumentOutOfRangeException("Page Start", "Must be non-negative");
			}
			if(size < 0) {
				throw new ArgumentOutOfRangeException("Page Size", "Must be non-negative");
			}
			if(total < 0) {
				throw new ArgumentOutOfRangeException("Page Total", "Must be non-negative");
			}
			this._start = start;
			this._size = size;
			this._total = total;
		}

		/// <summary>
		/// The third value is optional and defaults to 0; a token with fewer than two values throws
		/// when the array is indexed.
		/// </summary>
		public Paging(string token) {
			string[] values = token.Split(',');
			this._start = int.Parse(values[0], System.Globalization.CultureInfo.InvariantCulture);
			this._size = int.Parse(values[1], System.Globalization.CultureInfo.InvariantCulture);
			if(values.Length > 2) {
				this._total = int.Parse(values[2], System.Globalization.CultureInfo.InvariantCulture);
			} else {
				this._total = 0;
			}
		}

		public int Start {
			get { return this._start;  }
			set { this._start = Math.Max(value, 0); }
		}

		public int Size {
			get { return this._size;  }
			// The setter keeps the size at least 1, while the constructors accept 0.
			set { this._size = Math.Max(value, 1); }
		}

		public int Total {
			get { return this._total; }
			set { this._total = value; }
		}

		public int TotalPages {
			get { 
				if(this.Size == 0) return 1;
				// Ceiling division is done in long so Total + Size - 1 cannot overflow; e.g. Total
				// 25 and Size 10 give 34 / 10 = 3.
				return (int)(((long)this.Total + this.Size - 1) / this.Size);
			}
		}

		public bool IsDefault {
			get { return this._start == 0 && this._size == int.MaxValue; }
		}

		public Paging Next() {
			// Moving past the last row goes to Last(): Start 20, Size 10, Total 25 gives 30 > 24,
			// so the page stays at 20. With Total 0 there is no such check.
			if(this.Total > 0 && this.Start + this.Size > this.Total - 1) {
				return this.Last();
			}
			return new Paging(this.Start + this.Size, this.Size, this.Total);
		}

		public Paging Previous() {
			int start = this.Start - this.Size;
			if(start < 0) start = 0;
			return new Paging(start, this.Size, this.Total);
		}

		public Paging Last() {
			if(this.Total == 0) {
				return new Paging(0, this.Size);
			}
			if(this.Size == 0) {
				return new Paging(0, this.Size, this.Total);
			}
			// Start of the page that holds the last row, e.g. (25 - 1) / 10 * 10 = 20.
			int max = ((this.Total - 1) / this.Size) * this.Size;
			return new Paging(max, this.Size, this.Total);
		}

		public Paging First() {
			return new Paging(0, this.Size, this.Total);
		}
		public string Token {
			get {
				return this.Start.ToString() + "," + this.Size.ToString() + "," + this.Total.ToString();
			}
		}
	}
}
