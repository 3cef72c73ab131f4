/*
 * Builds a quick-values filter string for an attribute of the given asset.
 */
namespace ElviRa.Web.Gadgets {
    public interface IProvideValueFilters {
        string GetQuickValuesFilter2(Asset asset, IAttributeDefinition attributeDefinition);
    }
}
