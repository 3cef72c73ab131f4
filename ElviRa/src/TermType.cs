/*
 * Kind of query filter term; Attribute is zero, so it is the default.
 */
namespace ElviRa
{
    public enum TermType : byte
    {
        Attribute = 0,
        And,
        Or
    }
}
