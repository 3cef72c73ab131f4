using System;
using System.Collections.Generic;
using System.Linq;

namespace ElviRa.Web.DomainServices {
    public static class CollectionExtensions {
        /// <summary>
        /// Removes every item that matches and returns the removed items, so the caller can act on
        /// each of them.
        /// </summary>
        public static IList<T> Remove<T>(this ICollection<T> collection, Func<T, bool> predicate) {
            var removed = collection.Where(predicate).ToList();
            foreach (var item in removed)
                collection.Remove(item);
            return removed;
        }
    }
}
