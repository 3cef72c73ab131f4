namespace ElviRa.Domain
{
    public sealed class NamespaceInfo
    {
        /// <summary>
        /// Yields "ElviRa.Domain", following the namespace this type is declared in.
        /// </summary>
        public static string Namespace => typeof (NamespaceInfo).Namespace;
    }
}
