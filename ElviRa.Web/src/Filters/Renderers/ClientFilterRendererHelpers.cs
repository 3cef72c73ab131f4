/*
 * Merges a query's two filter tokens into one. With both present they are wrapped as
 * "(filter);(filter2)", and with only one present it is returned alone. With neither, Filter2's
 * token is returned as it is, and a null query gives null.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Predicates;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Filters.Renderers {
    public static class ClientFilterRendererHelpers {
        public static string Filter2TokenFromQuery(IQuery2 query) {
            if (query == null) return null;

            var filter = query.Filter.Token2;
            var filter2 = query.Filter2.Token;

            var hasFilter = !string.IsNullOrEmpty(filter);
            var hasFilter2 = !string.IsNullOrEmpty(filter2);

            if (hasFilter && hasFilter2) {
                return "(" + filter + ");(" + filter2 + ")";
            }

            return hasFilter ? filter : filter2;
        }
    }
}
