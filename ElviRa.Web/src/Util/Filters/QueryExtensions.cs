/*
 * Lets a query be modified by passing it and a resolver to a modifier.
 */
using ElviRa.Web.Filters;

namespace ElviRa.Web.Util.Filters {

    public static class QueryExtensions {
        public static void Modify(this ElviRa.IQuery2 query2, IFilterResolver resolver, IFilterModifier modifier) {
            modifier.ModifyQuery(query2, resolver);
        }
    }

}
