using System;

namespace ElviRa
{
    /// <summary>
    /// A helper class to provide access to the namespace string via the NamespaceInfo type.
    /// </summary>
    public sealed class NamespaceInfo
    {
        static public String Namespace
        {
            get
            {
                // Resolved from the type itself, so renaming the namespace changes this value with
                // no string to keep in step.
                return typeof(NamespaceInfo).Namespace;
            }
        }
    }
}
