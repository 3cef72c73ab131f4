namespace ElviRa.Data.Sql2k {
    /// <summary>
    /// Gives the namespace name as a string tied to this type; the embedded Sql2k scripts are found
    /// under it.
    /// </summary>
    public sealed class NamespaceInfo {
        public static string Namespace { get { return typeof(NamespaceInfo).Namespace; } }
    }
}
