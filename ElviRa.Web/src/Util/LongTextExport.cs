/*
 * Declares an empty sealed class with no members and no explicit base type.
 */
namespace ElviRa.Web.Util
{
    public sealed class LongTextExport
    {}
}
