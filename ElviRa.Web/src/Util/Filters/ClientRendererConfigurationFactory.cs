/*
 * Turns filter name and attribute-token pairs into client renderer configurations. Each pair
 * becomes a filter item: names starting with "Dynamic/" are built directly, and the rest are
 * looked up through the injected filter metadata. Items are then thinned per resolver, and each
 * renderable item is mapped to a configuration type resolved from the service locator. The
 * single-item Build picks that type by the item's renderer type. Custom "more" filters are further
 * split by attribute type and by whether their token is in the promoted set, which chooses between
 * the ProfileFilters and AdditionalFilters groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Renderers;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Util.Filters.Renderers;
using Date = ElviRa.Web.Filters.Renderers.Date;

namespace ElviRa.Web.Util.Filters
{
    public class ClientRendererConfigurationFactory : IClientRendererConfigurationFactory
    {
        private readonly IFilterMeta _filterMeta;
        public ClientRendererConfigurationFactory(IFilterMeta filterMeta)
        {
            _filterMeta = filterMeta;
        }

        /// <summary>
        /// The query is deferred, so item lookups and per-item Build calls run only when the result
        /// is enumerated, and again on each enumeration.
        /// </summary>
        public IEnumerable<IClientRendererConfiguration> Build(IEnumerable<FilterNameAndAttributeToken> filterItemData,
                                                         ISet<string> promotedAttributedTokens)
        {
            return (from filterItem in (from item in filterItemData
                                        select (item.Name.StartsWithOrdinal("Dynamic/")
                                                   ? new DynamicFilterItem(item.Name, item.AttributeToken, _filterMeta.GetResolver(item.Name))
                                                    : _filterMeta.GetFilterItem(item.Name, item.AttributeToken))).GroupBy(filterItem => filterItem.ResolverName).SelectMany(@group =>
                                        {
                                            // Within one resolver group, if no item allows
                                            // multiple renderers, only the first is kept. For
                                            // example, tokens A and B sharing a resolver, neither
                                            // allowing multiples, yield only A.
                                            if (!@group.Any(item => item.AllowMultipleRenderersForSameResovler))
                                            {
                                                return new List<IFilterItem>() { @group.FirstOrDefault()};
                                            }
                                            return @group.Select(item => item);
                                        }).OfType<IClientRenderableFilterItem>()
                    select Build(filterItem, promotedAttributedTokens));
        }

        /// <summary>
        /// The first matching check wins, so the order of the type tests below decides which
        /// configuration a renderer that fits several tests gets.
        /// </summary>
        public IClientRendererConfiguration Build(IClientRenderableFilterItem filterItem, ISet<string> promotedAtttributeTokens)
        {
            // Default locator for non-custom renderers, which always places the item in the
            // ProfileFilters group.
            var locator = Locator
                .With(typeof(IClientRenderableFilterItem), filterItem)
                .With(typeof(FilterGroup), FilterGroup.ProfileFilters);
            if (filterItem is DynamicFilterItem)
            {
                // Dynamic items get a locator with only the filter item registered, no
                // FilterGroup.
                return Locator.With(typeof(IClientRenderableFilterItem), filterItem)
                    .Resolve<DynamicRendererConfiguration>();
            }
            if (filterItem.Renderer is CustomMoreFilter) {
                // Promotion is decided by exact membership of the item's attribute token in the
                // promoted set.
                var isPromoted = promotedAtttributeTokens.Contains(filterItem.AttributeToken);
                var propertyLocator = Locator.With(typeof(IClientRenderableFilterItem), filterItem)
                    .With(typeof(FilterGroup), isPromoted ? FilterGroup.ProfileFilters : FilterGroup.AdditionalFilters);
                var listAssetType = Global.MetaModel
                    .GetAssetType("List");
                    
                var cmf = (CustomMoreFilter)filterItem.Renderer;
                // Sets the promotion flag on the renderer object itself, so it is visible to
                // anything resolved from it.
                cmf.IsPromoted = isPromoted;
                var CMFRelatedAssetType = cmf.RelatedAssetType;
                switch (cmf.AttributeType)
                {
                    case AttributeType.Relation:
                        // A relation whose related asset type is List gets a static lookup, and
                        // any other relation gets an asset lookup.
                        if(CMFRelatedAssetType.Is(listAssetType))
                            return propertyLocator.Resolve<CustomClientStaticLookupRenderConfiguration>();
                        return propertyLocator.Resolve<CustomClientAssetLookupRendererConfiguration>();
                    case AttributeType.Date:
                        return propertyLocator.Resolve<ClientConfigDateRendererConfiguration>();
                    case AttributeType.Boolean:
                        return propertyLocator.Resolve<BooleanStaticLookupRenderConfiguration>();
                    case AttributeType.Numeric:
                        return propertyLocator.Resolve<ClientNumericRendererConfiguration>();
                    case AttributeType.Text:
                        // This tag case resolves with the default locator, so its group is
                        // ProfileFilters whatever the promotion state. Other text attributes break
                        // out of the switch and continue to the checks below, as do attribute
                        // types not listed.
                        if (cmf.AttributeName == "TaggedWith" || (cmf.IsCustom && cmf.IsMultiValue))
                            return locator.Resolve<ClientTagRendererConfiguration>();
                        break;
                }

            }
            if (filterItem.Renderer is IClientMemberLookupFilterRenderer)
            {
                return locator.Resolve<ClientMemberLookupRendererConfiguration>();
            }
            if (filterItem.Renderer is IClientAssetLookupFilterRenderer)
            {
                return locator.Resolve<ClientAssetLookupRendererConfiguration>();
            }
            if (filterItem.Renderer is AssetType)
            {
                return locator.Resolve<ClientStaticLookupRenderConfiguration>();
            }
            if (filterItem.Renderer is AssetStateDropDown)
            {
                return locator.Resolve<ClientAssetStateStaticLookupRenderConfiguration>();
            }

            if (filterItem.Renderer is BasicDropDown) {
                return locator.Resolve<ClientBasicDropDownRenderConfiguration>();
            }

            if (filterItem.Renderer is IClientDirectSelectionFilter) {
                return locator.Resolve<ClientDirectSelectionConfiguration>();
            }

            if (filterItem.Renderer is Date) {
                return locator.Resolve<ClientProfileDateRendererConfiguration>();
            }

            if (filterItem.Renderer is Duration) {
                return locator.Resolve<ClientDurationRendererConfiguration>();
            }

            if (filterItem.Renderer is IClientTagFilterRenderer) {
                return locator.Resolve<ClientTagRendererConfiguration>();
            }

            // Reached when no renderer type check matches, including custom text filters that
            // match no later check.
            throw new Exception(string.Format("FilterItem {0} has unsupported renderer type {1}", filterItem.Name, filterItem.Renderer.GetType()));
        }

    }

}
