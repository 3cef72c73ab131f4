/*
 * Shared names for the Basic and Bearer authentication schemes.
 */
namespace ElviRa.Web
{
    public static class AuthSchemes
    {
        public static readonly string Basic = "Basic";
        public static readonly string Bearer = "Bearer";
    }
}
