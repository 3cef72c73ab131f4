using System;
using System.Linq;

namespace ElviRa.Morpheus.Utility
{
	/// <summary>
	/// This generates a sequence of identifier-like names that are unique to the importer.
	/// Place-holder names are generated useful for null mapped columns.
	/// </summary>
	public class NameGenerator
	{
		private readonly string _alphabet;

		/// <summary>
		/// Names never grow past this many characters; Increment throws once all of them are used.
		/// </summary>
		const int _capacity = 100;
		private readonly int[] _indexes;
		private readonly char[] _chars;
		private int _length;

		public NameGenerator(string alphabet)
		{
			_alphabet = alphabet;
			_indexes = new int[_capacity];
			_chars = new char[_capacity].InitializeAll(_alphabet[0]);
		}

		/// <summary>
		/// The seed sets the starting name, so the first Next returns the name after the seed. A
		/// seed character missing from the alphabet gets int.MaxValue, which is never at the
		/// alphabet's end.
		/// </summary>
		public NameGenerator(string alphabet, string seed)
			: this(alphabet)
		{
			_length = seed.Length;
			for (int i = _length - 1; i >= 0; i--)
			{
				_chars[i] = seed[i];
				int index = _alphabet.IndexOf(seed[i]);
				_indexes[i] = (index >= 0 ? index : int.MaxValue);
			}
		}

		public string Next()
		{
			// Next is serialised so that concurrent callers never receive the same name.
			lock (this)
			{
				// Increment until we get to a position that can be
				// incremented.  This handles roll overs.
				Increment();

				// Return a new name from the current array of chars
				return (new string(_chars, 0, _length));
			}
		}

		private void Increment()
		{
			// Look from right to left, starting at the position specified
			// and find the first position that's not at the end of the alphabet
			// These are rolled over to the first position of the alphabet
			int i = _length - 1;
			// Trailing positions at the last letter roll over to the first letter, like a carry in
			// counting.
			for (; i >= 0 && _indexes[i] == _alphabet.Length - 1; i--)
				_chars[i] = _alphabet[_indexes[i] = 0];

			// We found a position that we can increment.  Do so and return,
			// leaving any leading positions unaffected.
			if (i >= 0 && _indexes[i] < _alphabet.Length)
				_chars[i] = _alphabet[++_indexes[i]];

			// We couldn't find a position from right to left that we could increment.
			// This means that we need to add a new char to the end, unless we're at capacity.
			else if (_length < _capacity)
				_length++;

			// Out of space!
			else
				throw new OverflowException("Names have exceeded the maximum size");
		}
	}
}
