/*
 * Exposes the name of this namespace as a static string, read through reflection.
 */
namespace ElviRa.Meta {
    public sealed class NamespaceInfo {
        public static string Namespace { get { return typeof(NamespaceInfo).Namespace; } }
    }
}
