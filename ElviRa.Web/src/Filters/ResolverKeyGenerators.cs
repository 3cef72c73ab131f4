/*
 * Two ways to build a resolver storage key from a name. NoopKeyGenerator returns the name as is
 * and reports no context. ContextKeyGenerator appends "#" and its context, so "Sort" with context
 * "Board" becomes "Sort#Board".
 */
using ElviRa.Web.Services;

namespace ElviRa.Web.Filters {
    public class NoopKeyGenerator : IResolverKeyGenerator {
        public string Context => null;

        public string ToKey(string name) {
            return name;
        }
    }

    public class ContextKeyGenerator : IResolverKeyGenerator {
        private readonly string _context;

        public ContextKeyGenerator(string context) {
            _context = context;
        }

        public string Context => _context;

        public string ToKey(string name) {
            return name + "#" + _context;
        }
    }
}
