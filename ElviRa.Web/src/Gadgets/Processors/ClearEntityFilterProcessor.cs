/*
 * Resets filter values, either for a user filter-resolver context or for a named system report
 * filter. When parms carry a FilterMetaContext that exists as a resolver container in the user
 * entity space, every resolver in it is reset through the global filter meta. Otherwise the
 * parameter value is taken as a report filter name, and each of that filter's items is reset.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.Filters;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.Gadgets.Processors
{
    [FilterMetaContext("FilterMetaContext")]
    public class ClearEntityFilterProcessor : ParameterConsumerProcessor
    {
        protected override string PropertyName
        {
            get { return "ClearEntityFilter"; }
        }

        protected override void InternalProcess(IDictionary parms, object obj)
        {
            string context = (string)parms["FilterMetaContext"];
            // An empty or unknown context falls through to the report-filter branch, which then
            // needs a valid filter name in obj.
            if (!string.IsNullOrEmpty(context) && Global.UserEntitySpace.Exists<IFilterResolverContainer>(context))
            {
                var resolverContainer = Global.UserEntitySpace.Get<IFilterResolverContainer>(context);
                var filterMeta = Global.FilterMeta;
                // ToList copies the resolver list before any value is reset.
                foreach (var resolver in resolverContainer.Resolvers.ToList())
                {
                    filterMeta.GetResolver(resolver.Name).ResetValue();
                }
            }
            else
            {
                var filterName = (string)obj;
                var filter = Global.SystemEntitySpace.Get<ReportFilter>(filterName);
                foreach (string filterItemName in filter.FilterItems)
                {
                    Global.FilterMeta.GetFilterItem(filterItemName).ResetValue();
                }
            }
        }
    }
}
