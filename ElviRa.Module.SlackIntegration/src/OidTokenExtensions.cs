/*
 * Returns the integer between the first and second ":" of a token. For example, "Member:20" gives
 * 20; a token without ":" throws IndexOutOfRangeException.
 */
namespace ElviRa.Module.SlackIntegration
{
    public static class OidTokenExtensions
    {
        public static int GetId(this string oidToken)
        {
            return int.Parse(oidToken.Split(':')[1]);
        }
    }
}
