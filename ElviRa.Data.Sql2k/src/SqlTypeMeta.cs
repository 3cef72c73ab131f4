/*
 * Maps each DbType to a SQL Server type name, SqlDbType, default size and literal formatter, and
 * turns .NET values into T-SQL literal text. The private table is indexed by the numeric DbType
 * value, so TypeName, TypeSqlType, TypeSize and FormatLiteral are plain array lookups. Each table
 * formatter first checks for the DB.Null sentinel and emits null; otherwise it unboxes the value
 * and hands it to a public Format method. Integer formatting writes values in int range as bare
 * digits and wraps larger ones in a bigint cast. FormatVariant picks a formatter from the runtime
 * type instead of a DbType.
 */
using System;
using System.Data;
using System.Globalization;
using System.Data.SqlClient;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Data.Sql2k
{
    static public class SqlTypeMeta
    {
        /// <summary>
        /// Entry order must follow the numeric values of DbType, from AnsiString at 0 to
        /// DateTimeOffset at 27, because lookups cast the enum to int and index directly. Inserting
        /// or reordering an entry shifts every later mapping, and a value outside 0..27 throws
        /// IndexOutOfRangeException. Slot 24 has no DbType member, so it holds a default
        /// SqlTypeInfo whose Name and Formatter are null.
        /// </summary>
        private static readonly SqlTypeInfo[] _sqltypes = {
            // DbType.AnsiString
            new SqlTypeInfo("varchar(max)", SqlDbType.VarChar, Int32.MaxValue, AnsiStringFormatter),
            // DbType.Binary
            new SqlTypeInfo("varbinary(max)", SqlDbType.VarBinary, Int32.MaxValue, BinaryFormatter),
            // DbType.Byte
            new SqlTypeInfo("tinyint", SqlDbType.TinyInt, 0, IntegerFormatter),
            // DbType.Boolean
            new SqlTypeInfo("bit", SqlDbType.Bit, 0, BooleanFormatter),
            // DbType.Currency
            new SqlTypeInfo("money", SqlDbType.Money, 0, RealFormatter),
            // DbType.Date
            new SqlTypeInfo("datetime", SqlDbType.DateTime, 0, DateTimeFormatter),
            // DbType.DateTime
            new SqlTypeInfo("datetime", SqlDbType.DateTime, 0, DateTimeFormatter),
            // DbType.Decimal
            new SqlTypeInfo("decimal", SqlDbType.Decimal, 0, RealFormatter),
            // DbType.Double
            new SqlTypeInfo("float", SqlDbType.Float, 0, RealFormatter),
            // DbType.Guid
            new SqlTypeInfo("uniqueidentifier", SqlDbType.UniqueIdentifier, 0, GuidFormatter),
            // DbType.Int16
            new SqlTypeInfo("smallint", SqlDbType.SmallInt, 0, IntegerFormatter),
            // DbType.Int32
            new SqlTypeInfo("int", SqlDbType.Int, 0, IntegerFormatter),
            // DbType.Int64
            new SqlTypeInfo("bigint", SqlDbType.BigInt, 0, IntegerFormatter),
            // DbType.Object
            new SqlTypeInfo("sql_variant", SqlDbType.Variant, 0, VariantFormatter),
            // DbType.SByte
            new SqlTypeInfo("tinyint", SqlDbType.TinyInt, 0, IntegerFormatter),
            // DbType.Single
            new SqlTypeInfo("real", SqlDbType.Real, 0, RealFormatter),
            // DbType.String
            new SqlTypeInfo("nvarchar(max)", SqlDbType.NVarChar, Int32.MaxValue, UnicodeStringFormatter),
            // DbType.Time
            new SqlTypeInfo("datetime", SqlDbType.DateTime, 0, DateTimeFormatter),
            // DbType.UInt16
            new SqlTypeInfo("smallint", SqlDbType.Variant, 0, IntegerFormatter),
            // DbType.UInt32
            new SqlTypeInfo("int", SqlDbType.Variant, 0, IntegerFormatter),
            // DbType.UInt64
            new SqlTypeInfo("bigint", SqlDbType.BigInt, 0, IntegerFormatter),
            // DbType.VarNumeric
            new SqlTypeInfo("decimal", SqlDbType.Variant, 0, RealFormatter),
            // DbType.AnsiStringFixedLength
            new SqlTypeInfo("varchar(8000)", SqlDbType.VarChar, 8000, AnsiStringFormatter),
            // DbType.StringFixedLength
            new SqlTypeInfo("nvarchar(4000)", SqlDbType.NVarChar, 4000, UnicodeStringFormatter),
            // unused DbType value
            new SqlTypeInfo(),
            // DbType.Xml
            new SqlTypeInfo("xml", SqlDbType.Xml, 0, XmlFormatter),
            // DbType.DateTime2
            new SqlTypeInfo("datetime2", SqlDbType.DateTime2, 0, DateTime2Formatter),
            // DbType.DateTimeOffset
            new SqlTypeInfo("datetimeoffset", SqlDbType.DateTimeOffset, 0, DateTimeOffsetFormatter),
        };

        /// <summary>
        /// One immutable table row; its four fields are set only through the constructor, or left
        /// at their defaults by the parameterless form.
        /// </summary>
        private struct SqlTypeInfo
        {
            public readonly string Name;
            public readonly SqlDbType SqlType;
            public readonly int Size; // 0 = no size, int.MaxValue = (max), else length

            public readonly LiteralFormatter Formatter;

            public SqlTypeInfo(string name, SqlDbType sqltype, int size, LiteralFormatter formatter)
            {
                Name = name;
                SqlType = sqltype;
                Size = size;
                Formatter = formatter;
            }
        }

        /// <summary>
        /// Turns a boxed value into literal text; each table row carries one.
        /// </summary>
        private delegate String LiteralFormatter(object value);

        /// <summary>
        /// DB.Null is matched by reference identity only, so a C# null is not caught here and
        /// reaches value.ToString(), which throws NullReferenceException.
        /// </summary>
        private static String AnsiStringFormatter(object value)
        {
            return ReferenceEquals(value, DB.Null) ? "null" : FormatAnsiString(value.ToString());
        }

        private static String UnicodeStringFormatter(object value)
        {
            return ReferenceEquals(value, DB.Null) ? "null" : FormatUnicodeString(value.ToString());
        }

        /// <summary>
        /// The cast unboxes, so the value must be exactly a boxed bool. The same holds for the
        /// DateTime, DateTimeOffset and Guid formatters below, where any other type throws
        /// InvalidCastException.
        /// </summary>
        private static String BooleanFormatter(object value)
        {
            return ReferenceEquals(value, DB.Null) ? "null" : FormatBoolean((bool)value);
        }

        private static String DateTimeFormatter(object value)
        {
            return ReferenceEquals(value, DB.Null) ? "null" : FormatDateTime((DateTime)value);
        }

        private static String DateTime2Formatter(object value)
        {
            return ReferenceEquals(value, DB.Null) ? "null" : FormatDateTime2((DateTime)value);
        }

        private static String DateTimeOffsetFormatter(object value)
        {
            return ReferenceEquals(value, DB.Null) ? "null" : FormatDateTimeOffset((DateTimeOffset)value);
        }

        private static String BinaryFormatter(object value)
        {
            return ReferenceEquals(value, DB.Null) ? "null" : FormatBinary((byte[])value);
        }

        private static String GuidFormatter(object value)
        {
            return ReferenceEquals(value, DB.Null) ? "null" : FormatGuid((Guid)value);
        }

        /// <summary>
        /// Any boxed integral type or enum passes the IFormattable cast; the private FormatInteger
        /// then picks the range-checked overload.
        /// </summary>
        private static String IntegerFormatter(object value)
        {
            return ReferenceEquals(value, DB.Null) ? "null" : FormatInteger((IFormattable)value);
        }

        private static String RealFormatter(object value)
        {
            return ReferenceEquals(value, DB.Null) ? "null" : FormatReal((IFormattable)value);
        }

        private static String VariantFormatter(object value)
        {
            return ReferenceEquals(value, DB.Null) ? "null" : FormatVariant(value);
        }

        /// <summary>
        /// XML content is written as an N'...' Unicode string literal with its quotes doubled.
        /// </summary>
        private static String XmlFormatter(object value)
        {
            return ReferenceEquals(value, DB.Null) ? "null" : FormatUnicodeString(value.ToString());
        }

        /// <summary>
        /// Doubles each single quote so the text cannot close the literal early: it's becomes
        /// 'it''s'.
        /// </summary>
        public static String FormatAnsiString(String value)
        {
            return "'" + value.Replace("'", "''") + "'";
        }

        /// <summary>
        /// Uses the same quoting as FormatAnsiString plus the N prefix, which makes SQL Server type
        /// the literal as nvarchar: it's becomes N'it''s'.
        /// </summary>
        public static String FormatUnicodeString(String value)
        {
            return "N'" + value.Replace("'", "''") + "'";
        }

        /// <summary>
        /// bit columns take 1 and 0, so true and false are written as those digits.
        /// </summary>
        public static String FormatBoolean(bool value)
        {
            return value ? "1" : "0";
        }

        public static String FormatDateTime(DateTime value)
        {
            return "'" + value.ToIsoString() + "'";
        }

        public static String FormatDateTime2(DateTime value)
        {
            return "'" + value.ToIso8601() + "'";
        }

        /// <summary>
        /// The O round-trip pattern keeps fractional seconds and the UTC offset, which
        /// datetimeoffset stores.
        /// </summary>
        public static String FormatDateTimeOffset(DateTimeOffset value)
        {
            return "'" + value.ToString("O") + "'";
        }

        /// <summary>
        /// Produces an unquoted binary constant: the 0x prefix followed by the Hex.Encode text of
        /// the bytes.
        /// </summary>
        public static String FormatBinary(byte[] value)
        {
            return "0x" + Hex.Encode(value);
        }

        /// <summary>
        /// The D format gives 32 hex digits in hyphenated groups, quoted as a string that SQL
        /// Server converts to uniqueidentifier.
        /// </summary>
        public static String FormatGuid(Guid value)
        {
            return "'" + value.ToString("D") + "'";
        }

        /// <summary>
        /// Invariant culture keeps the output to plain digits and a minus sign, with no
        /// culture-specific separators.
        /// </summary>
        public static String FormatInteger(byte value)
        {
            return value.ToString("D", CultureInfo.InvariantCulture);
        }

        public static String FormatInteger(sbyte value)
        {
            return value.ToString("D", CultureInfo.InvariantCulture);
        }

        public static String FormatInteger(int value)
        {
            return value.ToString("D", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// SQL Server reads integer constants above int.MaxValue as numeric, so such values are
        /// cast to bigint: 3000000000 becomes cast(3000000000 as bigint), while 7 stays 7.
        /// </summary>
        public static String FormatInteger(uint value)
        {
            return value <= 0x7FFFFFFFu ? value.ToString("D", CultureInfo.InvariantCulture) : "cast(" + value.ToString("D", CultureInfo.InvariantCulture) + " as bigint)";
        }

        public static String FormatInteger(short value)
        {
            return value.ToString("D", CultureInfo.InvariantCulture);
        }

        public static String FormatInteger(ushort value)
        {
            return value.ToString("D", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Only values inside the int range are written bare; 5000000000 becomes cast(5000000000 as
        /// bigint), and -5 stays -5.
        /// </summary>
        public static String FormatInteger(long value)
        {
            return value >= -2147483648L && value <= 0x7FFFFFFF ? value.ToString("D", CultureInfo.InvariantCulture) : "cast(" + value.ToString("D", CultureInfo.InvariantCulture) + " as bigint)";
        }

        /// <summary>
        /// Follows the same rule as the uint overload: anything above int.MaxValue gets the bigint
        /// cast.
        /// </summary>
        public static String FormatInteger(ulong value)
        {
            return value <= 0x7FFFFFFF ? value.ToString("D", CultureInfo.InvariantCulture) : "cast(" + value.ToString("D", CultureInfo.InvariantCulture) + " as bigint)";
        }

        /// <summary>
        /// Enums are first replaced by their underlying numeric value, so an enum backed by long
        /// goes through the long overload. The typed calls below bind to the public overloads by
        /// exact match, not back to this method. Only uint, long and ulong need range checks, since
        /// the other integral types fit in int. A non-integral IFormattable reaching the last line
        /// throws FormatException, because D accepts integral types only.
        /// </summary>
        private static String FormatInteger(IFormattable value)
        {
            if(value is Enum)
                value = GetUnderlyingValue((Enum)value);
            if(value is uint)
                return FormatInteger((uint)value);
            if(value is long)
                return FormatInteger((long)value);
            if(value is ulong)
                return FormatInteger((ulong)value);
            return value.ToString("D", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// G9 gives enough significant digits for a float to read back as the same value.
        /// </summary>
        public static String FormatReal(float value)
        {
            return value.ToString("G9", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// G17 is the precision that round-trips every double.
        /// </summary>
        public static String FormatReal(double value)
        {
            return value.ToString("G17", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// G keeps the decimal's stored scale, so 1.50m is written 1.50 rather than 1.5.
        /// </summary>
        public static String FormatReal(decimal value)
        {
            return value.ToString("G", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Dispatches to the typed overloads. Any other IFormattable, such as an int sent through
        /// the Currency or Decimal slot, falls back to plain G.
        /// </summary>
        private static String FormatReal(IFormattable value)
        {
            if(value is float)
                return FormatReal((float)value);
            if(value is double)
                return FormatReal((double)value);
            if(value is decimal)
                return FormatReal((decimal)value);
            return value.ToString("G", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Chooses the format from the runtime type rather than a DbType. Strings are always
        /// Unicode literals, and DateTime uses the datetime form, not datetime2. A type with no
        /// branch, such as DateTimeOffset, yields descriptive text that is returned like a literal
        /// instead of throwing. DB.Null is not checked here, because VariantFormatter does that
        /// first; a C# null fails every test and throws at GetType.
        /// </summary>
        public static String FormatVariant(object value)
        {
            if(value is string)
                return FormatUnicodeString((string)value);
            if(value is bool)
                return FormatBoolean((bool)value);
            if(value is DateTime)
                return FormatDateTime((DateTime)value);
            if(value is byte[])
                return FormatBinary((byte[])value);
            if(value is Guid)
                return FormatGuid((Guid)value);
            if(value is byte) return FormatInteger((byte)value);
            if(value is short) return FormatInteger((short)value);
            if(value is int) return FormatInteger((int)value);
            if(value is long) return FormatInteger((long)value);
            if(value is sbyte) return FormatInteger((sbyte)value);
            if(value is ushort) return FormatInteger((ushort)value);
            if(value is uint) return FormatInteger((uint)value);
            if(value is ulong) return FormatInteger((ulong)value);
            // Enums go through the private FormatInteger, which converts them to their underlying
            // number first.
            if(value is Enum) return FormatInteger((IFormattable)value);
            if(value is float) return FormatReal((float)value);
            if(value is double) return FormatReal((double)value);
            if(value is decimal) return FormatReal((decimal)value);
            return "(unsupported type: " + value.GetType() + "=" + value + ")";
        }

        /// <summary>
        /// Renders a length for a type declaration: int.MaxValue, the table's marker for (max),
        /// becomes max, and 8000 becomes 8000.
        /// </summary>
        public static String FormatParameterSize(int size)
        {
            return size == int.MaxValue ? "max" : FormatInteger(size);
        }

        /// <summary>
        /// Looks up by the enum's numeric value; for example, DbType.AnsiStringFixedLength (22)
        /// gives varchar(8000).
        /// </summary>
        public static String TypeName(DbType type)
        {
            return _sqltypes[(int)type].Name;
        }

        public static SqlDbType TypeSqlType(DbType type)
        {
            return _sqltypes[(int)type].SqlType;
        }

        public static int TypeSize(DbType type)
        {
            return _sqltypes[(int)type].Size;
        }

        /// <summary>
        /// Calls the row's formatter, which handles DB.Null itself. For slot 24 the formatter is
        /// null, so the call throws NullReferenceException.
        /// </summary>
        public static String FormatLiteral(DbType type, object value)
        {
            return _sqltypes[(int)type].Formatter(value);
        }

        /// <summary>
        /// Returns the parameter's Size only for SqlDbTypes that carry a length, matching the table
        /// convention that 0 means no size. Every other type, including Text and Xml, gives 0.
        /// </summary>
        public static int ActualSize(SqlParameter parameter)
        {
            switch(parameter.SqlDbType)
            {
                case SqlDbType.Binary:
                case SqlDbType.Char:
                case SqlDbType.NChar:
                case SqlDbType.NVarChar:
                case SqlDbType.VarBinary:
                case SqlDbType.VarChar:
                    return parameter.Size;
            }
            return 0;
        }

        /// <summary>
        /// Converts an enum to a boxed value of its underlying integral type, so an enum backed by
        /// uint becomes a uint and gets the range check.
        /// </summary>
        private static IFormattable GetUnderlyingValue(Enum value)
        {
            return Convert(value, Enum.GetUnderlyingType(value.GetType()));
        }

        /// <summary>
        /// Calls IConvertible.ToType with invariant culture; the IFormattable cast holds for every
        /// integral type an enum can have.
        /// </summary>
        private static IFormattable Convert(IConvertible value, Type type)
        {
            return (IFormattable)value.ToType(type, CultureInfo.InvariantCulture);
        }
    } 
}
