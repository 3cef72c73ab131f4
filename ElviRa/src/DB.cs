/*
 * Defines six nullable wrappers for database column values: Int, BigInt, Real, DateTime, Str and
 * Bit, each holding either a value or a null state. The default struct is the null state. Each
 * wrapper can be built from its CLR type, a string, or any object, and all but Str also take a
 * nullable of that type. The object constructors turn null, DBNull.Value and INullable instances
 * reporting IsNull into the null state. Value hands out the boxed value or DBNull.Value. Each
 * wrapper implements IConvertible, mostly by delegating to that boxed Value through a Generic
 * property, so boxed wrappers convert into one another through the object constructors.
 */
using System;
using System.Collections.Concurrent;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using ElviRa.Utility.Extensions;

namespace ElviRa {
    public static class DB {
        private const string NullConversionMessage = "Cannot convert from NULL to non-NULL";
        private const string _UnknownConversionMessage = "Unsupported conversion from {0}";
        /// <summary>
        /// Builds the message for object constructors that meet a value which is neither null-like,
        /// a string nor IConvertible; it names the runtime type's full name, e.g. "Unsupported
        /// conversion from System.Object", and uses "null" for a null argument.
        /// </summary>
        private static string UnknownConversionMessage(Object o){ return String.Format(_UnknownConversionMessage, (o==null) ? "null" : o.GetType().FullName); }

        /// <summary>
        /// DBNull singleton returned by every wrapper's Value when it holds nothing; the object
        /// constructors compare against it by reference, which works because DBNull.Value is the
        /// only DBNull instance.
        /// </summary>
        public static readonly global::System.DBNull Null = global::System.DBNull.Value;

        /// <summary>
        /// Nullable 32-bit integer. _notnull is false in the default struct, so default(Int) and
        /// new Int() both mean null, and every null-producing path relies on that instead of
        /// setting a flag.
        /// </summary>
        public struct Int : global::System.Data.SqlTypes.INullable, global::System.IConvertible {
            readonly int _value;
            readonly bool _notnull;
            public Int(int i) { _value = i; _notnull = true; }
            public Int(int? i) { this = (i.HasValue) ? new Int(i.Value) : new Int(); }
            /// <summary>
            /// Null or empty text gives null. Text is parsed first with the current culture and,
            /// only if that fails, with the invariant culture; if both fail, int.Parse throws
            /// FormatException, or OverflowException outside the int range. NumberStyles.Integer
            /// allows surrounding whitespace and a leading sign but no group separators, so " -42 "
            /// parses while "1,000" throws.
            /// </summary>
            public Int(string s) {
                if (String.IsNullOrEmpty(s)) {
                    this = new Int(); 
                    return;
                }
                int i;
                if (!int.TryParse(s, global::System.Globalization.NumberStyles.Integer, global::System.Globalization.CultureInfo.CurrentCulture, out i)) {
                    i = int.Parse(s, global::System.Globalization.NumberStyles.Integer, global::System.Globalization.CultureInfo.InvariantCulture);
                }
                this = new Int(i);
            }
            /// <summary>
            /// Non-string IConvertible input, including boxed non-null wrappers, goes through
            /// Convert.ToInt32. That call rounds halves to even (2.5 gives 2, 3.5 gives 4) and
            /// throws OverflowException outside the int range.
            /// </summary>
            public Int(object o) {
                // This test also catches boxed null wrappers of this file, since they implement
                // INullable; anything not null-like, not a string and not IConvertible ends in
                // InvalidCastException.
                if (o == null || o == DB.Null || ((o is INullable) && ((INullable)o).IsNull))
                    this = new Int();
                else if(o is string)
                    this = new Int((string)o);
                else if (o is System.IConvertible)
                    this = new Int(Convert.ToInt32(o, global::System.Globalization.CultureInfo.CurrentCulture));
                else
                    throw new InvalidCastException(UnknownConversionMessage(o));
            }
            public bool IsNull { get { return !_notnull; } }
            /// <summary>
            /// Callers always get an object, never a C# null: the boxed int, or DB.Null when empty.
            /// </summary>
            public Object Value { get { return !_notnull ? Null : _value; } }
            /// <summary>
            /// Strict unwrap that throws on null instead of returning a default, unlike the
            /// implicit int? conversion below.
            /// </summary>
            public int ToInt32() {
                if (_notnull)
                    return _value;
                throw new InvalidCastException(NullConversionMessage);
            }
            /// <summary>
            /// Null prints as an empty string, which the string constructor maps back to null; a
            /// value prints with the current culture.
            /// </summary>
            public override string ToString() {
                return _notnull ? _value.ToString() : String.Empty;
            }
            /// <summary>
            /// Conversions from int and int? are implicit because they cannot fail; the one from
            /// string is explicit because parsing can throw, and so is the one to int because a
            /// null value throws.
            /// </summary>
            public static implicit operator Int(int i) { return new Int(i); }
            public static implicit operator Int(int? i) { return new Int(i); }
            public static explicit operator Int(string s) { return new Int(s); }
            public static explicit operator int(Int x) { return x.ToInt32(); }
            /// <summary>
            /// Maps null to a C# null and never throws.
            /// </summary>
            public static implicit operator int?(Int x) { return (x._notnull) ? x._value : null; }
            /// <summary>
            /// Two nulls compare equal and a null never equals a value; e.g. new Int() == new Int()
            /// is true, while new Int() == 0 is false.
            /// </summary>
            public static bool operator ==(Int a, Int b) { return (a._notnull) ? (b._notnull && (a._value == b._value)) : (!b._notnull); }
            public static bool operator !=(Int a, Int b) { return !(a == b); }
            /// <summary>
            /// The other operand is first converted through the object constructor, so a wrapper
            /// holding 5 equals 5L, "5" and 5.0, and a null wrapper equals null. An unparsable
            /// string or a non-IConvertible argument makes Equals throw rather than return false.
            /// </summary>
            public override bool Equals(Object other) { return this == new Int(other); }
            /// <summary>
            /// A null wrapper hashes like DBNull, so all null instances share one hash code.
            /// </summary>
            public override int GetHashCode() { return (_notnull) ? _value.GetHashCode() : DB.Null.GetHashCode(); }

            /// <summary>
            /// Exposes the boxed int or DBNull as IConvertible. Methods that delegate here throw
            /// InvalidCastException from DBNull for a null wrapper, and otherwise keep the int's
            /// own range checks, e.g. ToByte of 300 throws OverflowException.
            /// </summary>
            internal IConvertible Generic { get { return (IConvertible)Value; } }
            /// <summary>
            /// Reports DBNull for a null wrapper so type-code consumers such as Convert see it like
            /// DBNull.Value.
            /// </summary>
            TypeCode IConvertible.GetTypeCode() { return (!_notnull) ? TypeCode.DBNull : TypeCode.Int32; }
            object IConvertible.ToType(Type conversionType, IFormatProvider provider) { return Convert.ChangeType(Generic, conversionType, provider); }
            bool IConvertible.ToBoolean(IFormatProvider provider) { return Generic.ToBoolean(provider); }
            System.SByte IConvertible.ToSByte(IFormatProvider provider) { return Generic.ToSByte(provider); }
            System.Int16 IConvertible.ToInt16(IFormatProvider provider) { return Generic.ToInt16(provider); }
            /// <summary>
            /// The Int32, Int64, Decimal and Double conversions skip Generic and widen ToInt32()
            /// directly, so on null they throw with NullConversionMessage rather than DBNull's
            /// message.
            /// </summary>
            int IConvertible.ToInt32(IFormatProvider provider) { return this.ToInt32(); }
            System.Int64 IConvertible.ToInt64(IFormatProvider provider) { return this.ToInt32(); }
            decimal IConvertible.ToDecimal(IFormatProvider provider) { return this.ToInt32(); }
            System.UInt16 IConvertible.ToUInt16(IFormatProvider provider) { return Generic.ToUInt16(provider); }
            System.Byte IConvertible.ToByte(IFormatProvider provider) { return Generic.ToByte(provider); }
            System.UInt32 IConvertible.ToUInt32(IFormatProvider provider) { return Generic.ToUInt32(provider); }
            System.UInt64 IConvertible.ToUInt64(IFormatProvider provider) { return Generic.ToUInt64(provider); }
            Single IConvertible.ToSingle(IFormatProvider provider) { return Generic.ToSingle(provider); }
            double IConvertible.ToDouble(IFormatProvider provider) { return this.ToInt32(); }
            global::System.DateTime IConvertible.ToDateTime(IFormatProvider provider) { return Generic.ToDateTime(provider); }
            char IConvertible.ToChar(IFormatProvider provider) { return Generic.ToChar(provider); }
            string IConvertible.ToString(IFormatProvider provider) { return this.ToString(); }
       }

        /// <summary>
        /// Same design as Int over a 64-bit long: the default struct is null and parsing tries the
        /// current culture, then the invariant culture.
        /// </summary>
        public struct BigInt : global::System.Data.SqlTypes.INullable, global::System.IConvertible {
            readonly long _value;
            readonly bool _notnull;
            public BigInt(long i) { _value = i; _notnull = true; }
            public BigInt(long? i) { this = (i.HasValue) ? new BigInt(i.Value) : new BigInt(); }
            public BigInt(string s) {
                if (String.IsNullOrEmpty(s)) {
                    this = new BigInt();
                    return;
                }
                long i;
                if (!long.TryParse(s, global::System.Globalization.NumberStyles.Integer, global::System.Globalization.CultureInfo.CurrentCulture, out i))
                {
                    i = long.Parse(s, global::System.Globalization.NumberStyles.Integer, global::System.Globalization.CultureInfo.InvariantCulture);
                }
                this = new BigInt(i);
            }
            /// <summary>
            /// Non-string IConvertible input goes through Convert.ToInt64 with the current culture,
            /// so a boxed 2.5 becomes 2 by round-half-to-even, and a boxed Int converts through its
            /// own IConvertible.ToInt64.
            /// </summary>
            public BigInt(object o) {
                if (o == null || o == DB.Null || ((o is INullable) && ((INullable)o).IsNull))
                    this = new BigInt();
                else if (o is string)
                    this = new BigInt((string)o);
                else if (o is System.IConvertible)
                    this = new BigInt(Convert.ToInt64(o, global::System.Globalization.CultureInfo.CurrentCulture));
                else
                    throw new InvalidCastException(UnknownConversionMessage(o));
            }
            public bool IsNull { get { return !_notnull; } }
            public Object Value { get { return !_notnull ? Null : _value; } }
            public long ToInt64() {
                if (_notnull)
                    return _value;
                throw new InvalidCastException(NullConversionMessage);
            }
            public override string ToString() {
                return _notnull ? _value.ToString() : String.Empty;
            }
            public static implicit operator BigInt(long i) { return new BigInt(i); }
            public static implicit operator BigInt(long? i) { return new BigInt(i); }
            public static explicit operator BigInt(string s) { return new BigInt(s); }
            public static explicit operator long(BigInt x) { return x.ToInt64(); }
            public static implicit operator long?(BigInt x) { return (x._notnull) ? x._value : null; }
            public static bool operator ==(BigInt a, BigInt b) { return (a._notnull) ? (b._notnull && (a._value == b._value)) : (!b._notnull); }
            public static bool operator !=(BigInt a, BigInt b) { return !(a == b); }
            public override bool Equals(Object other) { return this == new BigInt(other); }
            public override int GetHashCode() { return (_notnull) ? _value.GetHashCode() : DB.Null.GetHashCode(); }

            IConvertible Generic { get { return (IConvertible)Value; } }
            TypeCode IConvertible.GetTypeCode() { return (!_notnull) ? TypeCode.DBNull : TypeCode.Int64; }
            object IConvertible.ToType(Type conversionType, IFormatProvider provider) { return Convert.ChangeType(Generic, conversionType, provider); }
            bool IConvertible.ToBoolean(IFormatProvider provider) { return Generic.ToBoolean(provider); }
            System.SByte IConvertible.ToSByte(IFormatProvider provider) { return Generic.ToSByte(provider); }
            System.Int16 IConvertible.ToInt16(IFormatProvider provider) { return Generic.ToInt16(provider); }
            /// <summary>
            /// Narrowing to int goes through the boxed long, so a value such as 3000000000 throws
            /// OverflowException instead of truncating.
            /// </summary>
            int IConvertible.ToInt32(IFormatProvider provider) { return Generic.ToInt32(provider); }
            System.Int64 IConvertible.ToInt64(IFormatProvider provider) { return this.ToInt64(); }
            decimal IConvertible.ToDecimal(IFormatProvider provider) { return this.ToInt64(); }
            System.UInt16 IConvertible.ToUInt16(IFormatProvider provider) { return Generic.ToUInt16(provider); }
            System.Byte IConvertible.ToByte(IFormatProvider provider) { return Generic.ToByte(provider); }
            System.UInt32 IConvertible.ToUInt32(IFormatProvider provider) { return Generic.ToUInt32(provider); }
            System.UInt64 IConvertible.ToUInt64(IFormatProvider provider) { return Generic.ToUInt64(provider); }
            Single IConvertible.ToSingle(IFormatProvider provider) { return Generic.ToSingle(provider); }
            double IConvertible.ToDouble(IFormatProvider provider) { return Generic.ToDouble(provider); }
            global::System.DateTime IConvertible.ToDateTime(IFormatProvider provider) { return Generic.ToDateTime(provider); }
            char IConvertible.ToChar(IFormatProvider provider) { return Generic.ToChar(provider); }
            string IConvertible.ToString(IFormatProvider provider) { return this.ToString(); }
        }

        /// <summary>
        /// Nullable double with the same null, equality and conversion rules as Int; it differs in
        /// float parsing and in the "N" default format of ToString.
        /// </summary>
        public struct Real : global::System.Data.SqlTypes.INullable, global::System.IConvertible {
            readonly double _value;
            readonly bool _notnull;
            public Real(double d) { _value = d; _notnull = true; }
            public Real(double? d) { this = (d.HasValue) ? new Real(d.Value) : new Real(); }
            /// <summary>
            /// NumberStyles.Float allows a decimal point and an exponent but no group separator.
            /// The invariant retry lets dot-decimal text through in a comma-decimal culture: under
            /// de-DE, "1.5" fails the first attempt because '.' is not the decimal separator there,
            /// and the invariant parse gives 1.5.
            /// </summary>
            public Real(string s) {
                if (String.IsNullOrEmpty(s)) {
                    this = new Real();
                    return;
                }
                double d;
                if (!double.TryParse(s, global::System.Globalization.NumberStyles.Float, global::System.Globalization.CultureInfo.CurrentCulture, out d))
                {
                    d = double.Parse(s, global::System.Globalization.NumberStyles.Float, global::System.Globalization.CultureInfo.InvariantCulture);
                }
                this = new Real(d);
            }
            public Real(object o) {
                if (o == null || o == DB.Null || ((o is INullable) && ((INullable)o).IsNull))
                    this = new Real();
                else if (o is string)
                    this = new Real((string)o);
                else if (o is System.IConvertible)
                    this = new Real(Convert.ToDouble(o, global::System.Globalization.CultureInfo.CurrentCulture));
                else
                    throw new InvalidCastException(UnknownConversionMessage(o));
            }
            public bool IsNull { get { return !_notnull; } }
            public Object Value { get { return !_notnull ? Null : _value; } }
            public double ToDouble() {
                if (_notnull)
                    return _value;
                throw new InvalidCastException(NullConversionMessage);
            }
            public override string ToString() {
                return ToString(null);
            }
            /// <summary>
            /// A null or empty format falls back to "N", the culture's number pattern with group
            /// separators and its default decimal digits, e.g. 1234.5 prints as "1,234.50" under
            /// en-US; a null wrapper prints as an empty string whatever the format.
            /// </summary>
            public string ToString(string format) {
                return _notnull ? _value.ToString(String.IsNullOrEmpty(format) ? "N" : format) : String.Empty;
            }
            public static implicit operator Real(double d) { return new Real(d); }
            public static implicit operator Real(double? d) { return new Real(d); }
            public static explicit operator Real(string s) { return new Real(s); }
            public static explicit operator double(Real x) { return x.ToDouble(); }
            public static implicit operator double?(Real x) { return (x._notnull) ? x._value : null; }
            /// <summary>
            /// Values are compared with double ==, so a wrapper holding NaN is not equal to itself,
            /// while two null wrappers are equal.
            /// </summary>
            public static bool operator ==(Real a, Real b) { return (a._notnull) ? (b._notnull && (a._value == b._value)) : (!b._notnull); }
            public static bool operator !=(Real a, Real b) { return !(a == b); }
            public override bool Equals(Object other) { return this == new Real(other); }
            public override int GetHashCode() { return (_notnull) ? _value.GetHashCode() : DB.Null.GetHashCode(); }

            IConvertible Generic { get { return (IConvertible)Value; } }
            TypeCode IConvertible.GetTypeCode() { return (!_notnull) ? TypeCode.DBNull : TypeCode.Double; }
            object IConvertible.ToType(Type conversionType, IFormatProvider provider) { return Convert.ChangeType(Generic, conversionType, provider); }
            bool IConvertible.ToBoolean(IFormatProvider provider) { return Generic.ToBoolean(provider); }
            System.SByte IConvertible.ToSByte(IFormatProvider provider) { return Generic.ToSByte(provider); }
            System.Int16 IConvertible.ToInt16(IFormatProvider provider) { return Generic.ToInt16(provider); }
            int IConvertible.ToInt32(IFormatProvider provider) { return Generic.ToInt32(provider); }
            System.Int64 IConvertible.ToInt64(IFormatProvider provider) { return Generic.ToInt64(provider); }
            decimal IConvertible.ToDecimal(IFormatProvider provider) { return Generic.ToDecimal(provider); }
            System.UInt16 IConvertible.ToUInt16(IFormatProvider provider) { return Generic.ToUInt16(provider); }
            System.Byte IConvertible.ToByte(IFormatProvider provider) { return Generic.ToByte(provider); }
            System.UInt32 IConvertible.ToUInt32(IFormatProvider provider) { return Generic.ToUInt32(provider); }
            System.UInt64 IConvertible.ToUInt64(IFormatProvider provider) { return Generic.ToUInt64(provider); }
            Single IConvertible.ToSingle(IFormatProvider provider) { return Generic.ToSingle(provider); }
            double IConvertible.ToDouble(IFormatProvider provider) { return this.ToDouble(); }
            global::System.DateTime IConvertible.ToDateTime(IFormatProvider provider) { return Generic.ToDateTime(provider); }
            char IConvertible.ToChar(IFormatProvider provider) { return Generic.ToChar(provider); }
            string IConvertible.ToString(IFormatProvider provider) { return this.ToString(); }
        }

        /// <summary>
        /// Nullable System.DateTime that refuses Local-kind values, so a stored value is Utc or
        /// Unspecified; formatting and parsing use the current culture.
        /// </summary>
        public struct DateTime : global::System.Data.SqlTypes.INullable, global::System.IConvertible {
            readonly global::System.DateTime _value;
            readonly bool _notnull;
            /// <summary>
            /// Only Utc and Unspecified kinds are accepted. A Local value such as
            /// System.DateTime.Now throws ArgumentOutOfRangeException and needs converting, e.g.
            /// with ToUniversalTime, before wrapping.
            /// </summary>
            public DateTime(global::System.DateTime d) { 
                if(d.Kind == DateTimeKind.Local)
                    throw new ArgumentOutOfRangeException("d", "cannot be Local");
                _value = d; _notnull = true; 
            }
            /// <summary>
            /// A null System.DateTime? gives the null wrapper; a value still passes through the
            /// Local check.
            /// </summary>
            public DateTime(global::System.DateTime? d) { this = (d.HasValue) ? new DateTime(d.Value) : new DateTime(); }
            public DateTime(string s) {
                if (String.IsNullOrEmpty(s)) { 
                    this = new DateTime();
                    return;
                }
                // Parse never yields Local kind, so string input cannot trip the Local check.
                this = new DateTime(Parse(s));
            }
            /// <summary>
            /// Besides the shared null-like and string cases, a string array uses its first
            /// element, and an empty array throws IndexOutOfRangeException. Other IConvertible
            /// input goes through Convert.ToDateTime: a boxed System.DateTime passes through
            /// unchanged, so a Local one is still rejected, while numbers throw
            /// InvalidCastException.
            /// </summary>
            public DateTime(object o) {
                if (o == null || o == DB.Null || ((o is INullable) && ((INullable)o).IsNull))
                    this = new DateTime();
                else if (o is string)
                    this = new DateTime((string)o);
                else if (o is string[])
                    this = new DateTime(((string[])o)[0]);
                else if (o is global::System.IConvertible)
                    this = new DateTime(Convert.ToDateTime(o));
                else
                    throw new InvalidCastException(UnknownConversionMessage(o));
            }
            public bool IsNull { get { return !_notnull; } }
            public Object Value { get { return !_notnull ? Null : _value; } }
            /// <summary>
            /// Strict unwrap that throws on null; the implicit System.DateTime? conversion below
            /// returns a C# null instead.
            /// </summary>
            public System.DateTime ToDateTime() {
                if (_notnull)
                    return _value;
                throw new InvalidCastException(NullConversionMessage);
            }
            public override string ToString() {
                return _notnull ? Format(_value) : String.Empty;
            }
            /// <summary>
            /// Shifts by whole days before formatting without changing the stored value; a negative
            /// count moves backwards, and a null wrapper still gives an empty string.
            /// </summary>
            public string ToString(int addDays) {
                return _notnull ? Format(_value.AddDays(addDays)) : String.Empty;
            }
            /// <summary>
            /// Uses the short date pattern "d" when the time is exactly midnight, and the short
            /// date-and-time pattern "g" otherwise, both in the current culture. "g" has no
            /// seconds, so values a few seconds apart can print alike.
            /// </summary>
            private static string Format(global::System.DateTime d) {
                string format = (d.TimeOfDay == TimeSpan.Zero) ? "d" : "g";
                return d.ToString(format);
            }
            /// <summary>
            /// AdjustToUniversal converts text carrying an offset or a Z suffix to UTC with Kind
            /// Utc, and leaves text without zone information at its clock time with Kind
            /// Unspecified. The null provider means the current culture's formats, and unparsable
            /// text throws FormatException.
            /// </summary>
            private static global::System.DateTime Parse(string s) { 
                return global::System.DateTime.Parse(s, null, global::System.Globalization.DateTimeStyles.AdjustToUniversal);
            }
            public static implicit operator DateTime(global::System.DateTime d) { return new DateTime(d); }
            public static implicit operator DateTime(global::System.DateTime? d) { return new DateTime(d); }
            public static explicit operator DateTime(string s) { return new DateTime(s); }
            public static explicit operator global::System.DateTime(DateTime x) { return x.ToDateTime(); }
            public static implicit operator global::System.DateTime?(DateTime x) { return (x._notnull) ? x._value : null; }
            public static bool operator ==(DateTime a, DateTime b) { return (a._notnull) ? (b._notnull && (a._value == b._value)) : (!b._notnull); }
            public static bool operator !=(DateTime a, DateTime b) { return !(a == b); }
            public override bool Equals(Object other) { return this == new DateTime(other); }
            public override int GetHashCode() { return (_notnull) ? _value.GetHashCode() : DB.Null.GetHashCode(); }

            /// <summary>
            /// Generic boxes the System.DateTime, whose IConvertible supports only date and string
            /// conversions. So the numeric, boolean and char conversions below throw
            /// InvalidCastException for any value.
            /// </summary>
            IConvertible Generic { get { return (IConvertible)Value; } }
            TypeCode IConvertible.GetTypeCode() { return (!_notnull) ? TypeCode.DBNull : TypeCode.DateTime; }
            object IConvertible.ToType(Type conversionType, IFormatProvider provider) { return Convert.ChangeType(Generic, conversionType, provider); }
            bool IConvertible.ToBoolean(IFormatProvider provider) { return Generic.ToBoolean(provider); }
            System.SByte IConvertible.ToSByte(IFormatProvider provider) { return Generic.ToSByte(provider); }
            System.Int16 IConvertible.ToInt16(IFormatProvider provider) { return Generic.ToInt16(provider); }
            int IConvertible.ToInt32(IFormatProvider provider) { return Generic.ToInt32(provider); }
            System.Int64 IConvertible.ToInt64(IFormatProvider provider) { return Generic.ToInt32(provider); }
            decimal IConvertible.ToDecimal(IFormatProvider provider) { return Generic.ToInt32(provider); }
            System.UInt16 IConvertible.ToUInt16(IFormatProvider provider) { return Generic.ToUInt16(provider); }
            System.Byte IConvertible.ToByte(IFormatProvider provider) { return Generic.ToByte(provider); }
            System.UInt32 IConvertible.ToUInt32(IFormatProvider provider) { return Generic.ToUInt32(provider); }
            System.UInt64 IConvertible.ToUInt64(IFormatProvider provider) { return Generic.ToUInt64(provider); }
            Single IConvertible.ToSingle(IFormatProvider provider) { return Generic.ToSingle(provider); }
            double IConvertible.ToDouble(IFormatProvider provider) { return Generic.ToInt32(provider); }
            System.DateTime IConvertible.ToDateTime(IFormatProvider provider) { return this.ToDateTime(); }
            char IConvertible.ToChar(IFormatProvider provider) { return Generic.ToChar(provider); }
            string IConvertible.ToString(IFormatProvider provider) { return this.ToString(); }
            /// <summary>
            /// Returns null if either side is null, otherwise the earlier value; equal instants
            /// return b because the comparison is strict. System.DateTime comparison uses the raw
            /// clock values and ignores Kind.
            /// </summary>
            public static DateTime Min(DateTime a, DateTime b) {
                return (a.IsNull || b.IsNull) ? new DateTime() : (a.ToDateTime() < b.ToDateTime()) ? a : b;
            }
            /// <summary>
            /// Mirror of Min: null if either side is null, otherwise the later value, with ties
            /// returning b.
            /// </summary>
            public static DateTime Max(DateTime a, DateTime b) {
                return (a.IsNull || b.IsNull) ? new DateTime() : (a.ToDateTime() > b.ToDateTime()) ? a : b;
            }
        }

        /// <summary>
        /// Nullable string that trims its input and treats empty or all-whitespace text as null.
        /// IsNull is simply a null _value, so default(Str) is null with no flag to keep in sync.
        /// </summary>
        public struct Str : global::System.Data.SqlTypes.INullable, global::System.IConvertible {
            readonly string _value;
            /// <summary>
            /// Trimming happens only here, so a stored value never has leading or trailing
            /// whitespace; e.g. "  abc " stores "abc" and "   " stores null.
            /// </summary>
            public Str(string s) {
                _value = s; 
                if(_value!=null){
                    _value = _value.Trim();
                    if (_value.Length == 0)
                        _value = null;
                }
            }
            /// <summary>
            /// Non-null input becomes text through Convert.ToString, which formats numbers with the
            /// current culture, and is then trimmed; e.g. a boxed 1.5 under de-DE stores "1,5".
            /// </summary>
            public Str(object o ) {
                if (o == null || o == DB.Null || ((o is INullable) && ((INullable)o).IsNull))
                    this = new Str();
                else
                    this = new Str(Convert.ToString(o));
            }
            public bool IsNull { get { return _value==null; } }
            public Object Value { get { return (Object)_value ?? DB.Null; } }
            public override string ToString() {
                return this._value ?? String.Empty;
            }
            public static implicit operator Str(string s) { return new Str(s); }
            /// <summary>
            /// Null converts to "", so assigning a Str to a string loses the difference between
            /// null and empty.
            /// </summary>
            public static implicit operator string(Str x) { return x.ToString(); }
            /// <summary>
            /// Ordinal, case-sensitive equality on the trimmed values: " a" and "a " are equal
            /// because both store "a", and two null wrappers are equal.
            /// </summary>
            public static bool operator ==(Str a, Str b) { return a._value == b._value; }
            public static bool operator !=(Str a, Str b) { return a._value != b._value; }
            public override bool Equals(Object other) { return this == new Str(other); }
            public override int GetHashCode() { return (this._value == null) ? DB.Null.GetHashCode() : this._value.GetHashCode(); }

            /// <summary>
            /// For a value, Generic is the string itself, so conversions such as ToInt32 parse the
            /// text with the given provider; for null it is DBNull, whose conversions throw
            /// InvalidCastException.
            /// </summary>
            IConvertible Generic { get { return (IConvertible) Value; } }
            TypeCode IConvertible.GetTypeCode() {return (!IsNull) ? TypeCode.String : TypeCode.DBNull;}
            object IConvertible.ToType(Type conversionType, IFormatProvider provider) {return Convert.ChangeType(Generic, conversionType, provider);}
            bool IConvertible.ToBoolean(IFormatProvider provider) {return Generic.ToBoolean(provider);}
            System.SByte IConvertible.ToSByte(IFormatProvider provider) {return Generic.ToSByte (provider);}
            System.Int16 IConvertible.ToInt16(IFormatProvider provider) {return Generic.ToInt16(provider);}
            int IConvertible.ToInt32(IFormatProvider provider) {return Generic.ToInt32(provider);}
            System.Int64 IConvertible.ToInt64(IFormatProvider provider) {return Generic.ToInt64(provider) ;}
            decimal IConvertible.ToDecimal(IFormatProvider provider) {return Generic.ToDecimal(provider);}
            System.UInt16 IConvertible.ToUInt16(IFormatProvider provider) {return Generic.ToUInt16(provider);}
            System.Byte IConvertible.ToByte(IFormatProvider provider) {return Generic.ToByte(provider);}
            System.UInt32 IConvertible.ToUInt32(IFormatProvider provider) {return Generic.ToUInt32(provider);}
            System.UInt64 IConvertible.ToUInt64(IFormatProvider provider) {return Generic.ToUInt64(provider);}
            Single IConvertible.ToSingle(IFormatProvider provider) {return Generic.ToSingle(provider);}
            double IConvertible.ToDouble(IFormatProvider provider) {return Generic.ToDouble(provider);}
            global::System.DateTime IConvertible.ToDateTime(IFormatProvider provider) {return Generic.ToDateTime(provider);}
            char IConvertible.ToChar(IFormatProvider provider) {return Generic.ToChar(provider);}
            string IConvertible.ToString(IFormatProvider provider) { return this.ToString(); }
        }

        /// <summary>
        /// Nullable boolean stored directly as bool?, so the default struct is null without a
        /// separate flag.
        /// </summary>
        public struct Bit : global::System.Data.SqlTypes.INullable, global::System.IConvertible
        {
            readonly bool? _value;
            public Bit(bool b) { _value = b; }
            public Bit(bool? b) { _value = b; }
            /// <summary>
            /// Accepts "0" and "1", and the words of Boolean.FalseString and Boolean.TrueString
            /// compared through EqualsIgnoringCase. Anything else goes to Boolean.Parse, which
            /// tolerates surrounding whitespace and throws FormatException for text such as "yes"
            /// or "2".
            /// </summary>
            public Bit(string s) {
                if (String.IsNullOrEmpty(s)) {
                    this = new Bit();
                    return;
                }
                if ((s == "0") || s.EqualsIgnoringCase(Boolean.FalseString))
                    this = new Bit(false);
                else if ((s == "1") || s.EqualsIgnoringCase(Boolean.TrueString))
                    this = new Bit(true);
                else
                    this = new Bit(Boolean.Parse(s));
            }
            /// <summary>
            /// Non-string IConvertible values go through Convert.ToBoolean, where any nonzero
            /// number is true; so a boxed 2 gives true although the string "2" throws.
            /// </summary>
            public Bit(object o) {
                if (o == null || o == DB.Null || ((o is INullable) && ((INullable)o).IsNull))
                    this = new Bit();
                else if (o is string)
                    this = new Bit((string)o);
                else if (o is System.IConvertible)
                    this = new Bit(Convert.ToBoolean(o));
                else
                    throw new InvalidCastException(UnknownConversionMessage(o));
            }
            public bool IsNull { get { return _value == null; } }
            public Object Value { get { return (_value==null) ? Null : _value.Value; } }
            /// <summary>
            /// Reads null as false, for conditions that should act only on an explicit true.
            /// </summary>
            public bool HasValueAndIsTrue { get { return _value==null ? false : _value.Value; } }
            public bool ToBoolean() {
                if (_value == null)
                    throw new InvalidCastException(NullConversionMessage);
                return _value.Value;
            }
            /// <summary>
            /// Prints bool's "True" or "False", which the string constructor reads back, or an
            /// empty string for null.
            /// </summary>
            public override string ToString() {
                return _value==null ? "" : _value.ToString();
            }
            public static implicit operator Bit(bool b) { return new Bit(b); }
            public static implicit operator Bit(bool? b) { return new Bit(b); }
            public static explicit operator Bit(string s) { return new Bit(s); }
            public static explicit operator bool(Bit x) { return x.ToBoolean(); }
            public static implicit operator bool?(Bit x) { return x._value; }
            /// <summary>
            /// Null equals only null; otherwise the two bools must match.
            /// </summary>
            public static bool operator ==(Bit a, Bit b) { return (a._value == null) ? (b._value == null) : ((b._value != null) && (a._value == b._value)); }
            public static bool operator !=(Bit a, Bit b) { return !(a == b); }
            public override bool Equals(Object other) { return this == new Bit(other); }
            public override int GetHashCode() { return (_value==null) ? DB.Null.GetHashCode() : _value.GetHashCode(); }

            /// <summary>
            /// Generic is the boxed bool or DBNull; bool's own conversions give 1 for true and 0
            /// for false in the numeric methods, and throw for DateTime.
            /// </summary>
            internal IConvertible Generic { get { return (IConvertible)Value; } }
            TypeCode IConvertible.GetTypeCode() { return (_value==null) ? TypeCode.DBNull : TypeCode.Boolean; }
            object IConvertible.ToType(Type conversionType, IFormatProvider provider) { return Convert.ChangeType(Generic, conversionType, provider); }
            bool IConvertible.ToBoolean(IFormatProvider provider) { return this.ToBoolean(); }
            System.SByte IConvertible.ToSByte(IFormatProvider provider) { return Generic.ToSByte(provider); }
            Int16 IConvertible.ToInt16(IFormatProvider provider) { return Generic.ToInt16(provider); }
            int IConvertible.ToInt32(IFormatProvider provider) { return Generic.ToInt32(provider); }
            Int64 IConvertible.ToInt64(IFormatProvider provider) { return Generic.ToInt64(provider); }
            decimal IConvertible.ToDecimal(IFormatProvider provider) { return Generic.ToDecimal(provider); }
            UInt16 IConvertible.ToUInt16(IFormatProvider provider) { return Generic.ToUInt16(provider); }
            byte IConvertible.ToByte(IFormatProvider provider) { return Generic.ToByte(provider); }
            UInt32 IConvertible.ToUInt32(IFormatProvider provider) { return Generic.ToUInt32(provider); }
            UInt64 IConvertible.ToUInt64(IFormatProvider provider) { return Generic.ToUInt64(provider); }
            Single IConvertible.ToSingle(IFormatProvider provider) { return Generic.ToSingle(provider); }
            double IConvertible.ToDouble(IFormatProvider provider) { return Generic.ToDouble(provider); }
            global::System.DateTime IConvertible.ToDateTime(IFormatProvider provider) { return Generic.ToDateTime(provider); }
            /// <summary>
            /// Has its own branch because bool's IConvertible does not convert to char; it returns
            /// '0' or '1' and throws on null.
            /// </summary>
            char IConvertible.ToChar(IFormatProvider provider) {
                if (_value == null)
                    throw new InvalidCastException(NullConversionMessage);
                return _value == false ? '0' : '1';
            }
            string IConvertible.ToString(IFormatProvider provider) { return this.ToString(); }
        }
    }
}
