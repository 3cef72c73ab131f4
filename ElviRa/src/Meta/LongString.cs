/*
 * Wraps a text value together with the integer id it was read with, and behaves like a string. It
 * converts implicitly to string, compares and hashes by text alone, and forwards the IConvertible
 * conversions to the wrapped string.
 */
using System;
using ElviRa.Data;

namespace ElviRa.Meta
{
	internal struct LongString : IConvertible
	{
		private int _id;
		private string _value;

		public LongString(int id, string value)
		{
			_id = id;
			_value = value;
		}

		public string Value => _value;
		public int ID => _id;

		public override string ToString()
		{
			return _value;
		}

		/// <summary>
		/// Two LongStrings with the same text are equal even when their ids differ, and a
		/// LongString equals a plain string holding the same text.
		/// </summary>
		public override bool Equals(object? obj)
		{
			return obj is LongString value
			       ? _value == (string) value
			       : _value.Equals(obj);
		}

		/// <summary>
		/// Hashes only the text, matching Equals, which ignores the id.
		/// </summary>
		public override int GetHashCode()
		{
			return _value.GetHashCode();
		}

		public static implicit operator string(LongString x)
		{
			return x._value;
		}

		public static bool operator ==(LongString a, LongString b)
		{
			return a._value == b._value;
		}

		public static bool operator !=(LongString a, LongString b)
		{
			return a._value != b._value;
		}

		/// <summary>
		/// Views the wrapped string as IConvertible so the conversions below use string's own
		/// parsing; for example, ToInt32 on "12" gives 12.
		/// </summary>
		private IConvertible Generic => _value;

		public TypeCode GetTypeCode()
		{
			// Reports String so Convert treats the value as text.
			return TypeCode.String;
		}

		public bool ToBoolean(IFormatProvider? provider)
		{
			return Generic.ToBoolean(provider);
		}

		public char ToChar(IFormatProvider? provider)
		{
			return Generic.ToChar(provider);
		}

		public sbyte ToSByte(IFormatProvider? provider)
		{
			return Generic.ToSByte(provider);
		}

		public byte ToByte(IFormatProvider? provider)
		{
			return Generic.ToByte(provider);
		}

		public short ToInt16(IFormatProvider? provider)
		{
			return Generic.ToInt16(provider);
		}

		public ushort ToUInt16(IFormatProvider? provider)
		{
			return Generic.ToUInt16(provider);
		}

		public int ToInt32(IFormatProvider? provider)
		{
			return Generic.ToInt32(provider);
		}

		public uint ToUInt32(IFormatProvider? provider)
		{
			return Generic.ToUInt32(provider);
		}

		public long ToInt64(IFormatProvider? provider)
		{
			return Generic.ToInt64(provider);
		}

		public ulong ToUInt64(IFormatProvider? provider)
		{
			return Generic.ToUInt64(provider);
		}

		public float ToSingle(IFormatProvider? provider)
		{
			return Generic.ToSingle(provider);
		}

		public double ToDouble(IFormatProvider? provider)
		{
			return Generic.ToDouble(provider);
		}

		public decimal ToDecimal(IFormatProvider? provider)
		{
			return Generic.ToDecimal(provider);
		}

		public DateTime ToDateTime(IFormatProvider? provider)
		{
			return Generic.ToDateTime(provider);
		}

		public string ToString(IFormatProvider? provider)
		{
			return _value;
		}

		public object ToType(Type conversionType, IFormatProvider? provider)
		{
			// Converts through the string view rather than this struct, so the target type sees
			// plain text.
			return Convert.ChangeType(Generic, conversionType, provider);
		}
	}
}
