/*
 * Wraps a string so that equality and hashing ignore case. Implicit conversions to and from string
 * let it stand in wherever a plain string is used.
 */
using System;

namespace ElviRa.Morpheus.Setup.Utility
{
	public class CaseInsensitiveString
	{
		private readonly string _value;


		public CaseInsensitiveString(string value)
		{
			_value = value;
		}
		public override bool Equals(object obj)
		{
			// Compares against obj.ToString(), so a plain string or any object whose text matches
			// ignoring case counts as equal, while null is never equal.
			return obj == null ? base.Equals(obj) : string.Equals(_value, obj.ToString(), StringComparison.OrdinalIgnoreCase);
		}
		public override int GetHashCode()
		{
			// Ordinal ignore-case hashing keeps hashes equal for values that differ only in case.
			return StringComparer.OrdinalIgnoreCase.GetHashCode(_value);
		}
		public override string ToString()
		{
			return _value;
		}
		public static implicit operator string(CaseInsensitiveString cis)
		{
			return cis._value;
		}

		public static implicit operator CaseInsensitiveString(string s)
		{
			return new CaseInsensitiveString(s);
		}
	}
}
