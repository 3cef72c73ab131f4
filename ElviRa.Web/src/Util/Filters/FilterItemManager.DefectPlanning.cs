/*
 * Supplies the one Scope filter item for the defect-planning copy list, joining a resolver and a
 * renderer built from the same filter metadata.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Items;
using ElviRa.Web.Filters.Renderers;
using ElviRa.Web.Util.Filters.Renderers;

namespace ElviRa.Web.Util.Filters {
    internal static partial class FilterItemManager {
        internal static class DefectPlanning {
            internal static class CopyTaskTestList {
                [FilterItemName("DefectPlanning/CopyTaskTestList/Scope")]
                internal static IFilterItem Scope(IFilterMeta filterMeta) {
                    // The renderer path has no Filter level, unlike the resolver path beside it.
                    return new DefaultItem("DefectPlanning/CopyTaskTestList/Scope",
                        ResolverManager.DefectPlanning.CopyTaskTestList.Filter.Scope(filterMeta),
                        RendererManager.DefectPlanning.CopyTaskTestList.Scope(filterMeta));
                }
            }
        }
    }
}
