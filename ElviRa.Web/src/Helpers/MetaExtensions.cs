namespace ElviRa.Web.Helpers
{
    /// <summary>Meta Extensions.</summary>
    public static class MetaExtensions
    {
        /// <summary>IsNotNull method.</summary>
        /// <remarks>Checks Whether value is Empty, "-" or null.</remarks>
        /// <returns>Bool.</returns>
        public static bool IsNotNull(this string oidToken)
        {
            // Null, empty, "-" and the null Oid's token all count as not set.
            return !string.IsNullOrEmpty(oidToken) && oidToken != Oid.Null.Token && oidToken != "-";
        }
    }
}
