namespace ElviRa.Meta.Parse
{
	/// <summary>
	/// AttributeTokenParser's node types under the names QueryFilter2 reads them by.
	/// </summary>
	internal static class AttributeTokenTokenTypes
	{
		public const int AmpersandOp = AttributeTokenParser.AND;
		public const int VerticalLineOp = AttributeTokenParser.OR;
		public const int EqualOp = AttributeTokenParser.EQ;
		public const int NotEqualOp = AttributeTokenParser.NEQ;
		public const int LessThanOp = AttributeTokenParser.LESS;
		public const int LessEqualOp = AttributeTokenParser.LEQ;
		public const int GreaterThanOp = AttributeTokenParser.GREATER;
		public const int GreaterEqualOp = AttributeTokenParser.GEQ;
		public const int TildeOp = AttributeTokenParser.LIKE;
		public const int UnaryPlusOp = AttributeTokenParser.EXISTS;
		public const int UnaryMinusOp = AttributeTokenParser.NOTEXISTS;
		public const int ParamValue = AttributeTokenParser.PARM;
		public const int QuotedString = AttributeTokenParser.LITSTR;
	}

	/// <summary>
	/// AttributeTokenParser's node types under the names the older QueryFilter reads them by: a
	/// term is "=" (positive), "!=" (negative), "+" (all) or "-" (none); a "$" value is kept as raw
	/// text and a quoted value is decoded.
	/// </summary>
	internal static class AttribTokLexer
	{
		public const int POSITIVE_TERM = AttributeTokenParser.EQ;
		public const int NEGATIVE_TERM = AttributeTokenParser.NEQ;
		public const int ALL_TERM = AttributeTokenParser.EXISTS;
		public const int NONE_TERM = AttributeTokenParser.NOTEXISTS;
		public const int OID_TOKEN = AttributeTokenParser.PARM;
		public const int SINGLE_STR_VALUE = AttributeTokenParser.LITSTR;
	}
}
