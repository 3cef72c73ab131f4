namespace ElviRa
{
    /// <summary>
    /// The values are explicit bytes; changing them changes anything stored as a number.
    /// </summary>
    public enum OpType : byte
    {
        Exists = 0,
        Equal  = 1,
        Less = 2,
        Greater = 3,
        Like = 4,

        // Other names callers use for the same five operators. A term is the operator as written
        // with polarity true and its negation with polarity false, so Less with polarity false is
        // ">=" and Greater with polarity false is "<=": the two "...OrEqual" names stand for those
        // negated forms and are written with polarity false.
        Eq = Equal,
        Equals = Equal,
        EqualsOr = Equal,
        EqualsIgnoreCase = Equal,
        And = Equal,
        Contains = Like,
        More = Greater,
        GreaterThanOrEqual = Less,
        LessThanOrEqual = Greater
    }
}
