using System.Collections;

namespace System {
    /// <summary>
    /// Combines hash codes in order, so (a, b) and (b, a) usually differ. A null item counts as 0.
    /// </summary>
    public static class HashCode {
        public static int Hash(params object[] items) {
            return HashAll(items);
        }

        public static int HashAll(IEnumerable items) {
            int hash = 17;
            if (items != null)
                foreach (object item in items)
                    hash = unchecked(hash * 31 + (item == null ? 0 : item.GetHashCode()));
            return hash;
        }

        /// <summary>
        /// Depends only on the characters, never on the runtime or process, so the value can be
        /// stored (e.g. as a database key). A null string gives 0.
        /// </summary>
        public static int HashCharsStable(string value) {
            if (value == null) return 0;
            int hash = 5381;
            foreach (char c in value)
                hash = unchecked(hash * 33 ^ c);
            return hash;
        }
    }
}
