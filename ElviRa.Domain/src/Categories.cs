/*
 * Declares an enumeration whose only member is TOKN.
 */
namespace ElviRa.Domain
{
    public enum Categories
    {
        TOKN,
    }
}
