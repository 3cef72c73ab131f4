/*
 * Adds per-grid key helpers to applicator, query modifier and filter item lookup. Each key helper
 * returns a success flag and passes the key out, so check the boolean before using the key.
 */
using System.Collections.Generic;
using ElviRa.Web.Util;

namespace ElviRa.Web.Filters {
    public interface IFilterManager : IFilterApplicatorRetriever, IQueryModifierRetriever, IFilterItemRetriever {
        string GetDynamicApplicator(QueryFilter.Term term);
        bool GetCustomKey(string gridkey, IAttributeDefinition attribdef, IEnumerable<IFilterApplicator> apps, out string key);
        bool GetFindKey(string gridkey, out string key);
        bool GetSelectedMyFilterKey(string gridkey, out string key);
    }
}
