/*
 * Holds one instance of each query modifier, all sharing the same meta model and the date ones the
 * same end-date checker, and returns the first modifier whose CanApply accepts a stored filter.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Querying;
using ElviRa.Web.AttributeModifications;

namespace ElviRa.Web.ConfigFilters
{
    public class QueryModifierRetriever : IQueryModifierRetriever
    {
        private readonly List<IQueryModifier> _queryModifiers;

        public QueryModifierRetriever(IMetaModel meta, IEndDateChecker endDateChecker)
        {
            var _meta = meta;
            // List order is the match priority: if several modifiers accept a filter the earlier
            // one wins, so inserting an entry ahead of others can change which modifier handles
            // existing filters.
            _queryModifiers = new List<IQueryModifier> { 
                new ExistsQueryModifier(_meta), 
                new NotExistsQueryModifier(_meta),
                new NumericIncludeQueryModifier(_meta),
                new NumericExcludeQueryModifier(_meta),
                new NumericGreaterThanModifier(_meta),
                new NumericLessThanModifier(_meta),
                new DateIncludeQueryModifier(_meta, endDateChecker),
                new DateExcludeQueryModifier(_meta, endDateChecker),
                new DateGreaterThanModifier(_meta, endDateChecker),
                new DateLessThanModifier(_meta, endDateChecker), 
                new DateRangeFilterQueryModifier(_meta, endDateChecker),
                new TextIncludeQueryModifier(_meta),
                new TextContainsQueryModifier(_meta)
                };
        }

        public IQueryModifier GetQueryModifier(StoredFilter filter)
        {
            var queryModifier = _queryModifiers.FirstOrDefault(m => m.CanApply(filter));
            // A filter that no modifier accepts raises NotSupportedException instead of returning
            // null.
            if (queryModifier == null)
                throw new System.NotSupportedException();
            return queryModifier;
        }
    }
}
