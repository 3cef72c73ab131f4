/*
 * Implements IProvideValueFilters by passing the asset and attribute definition straight to
 * ValidValuesHelper.GetQuickValuesFilter2 and returning its result.
 */
using ElviRa.Meta;

namespace ElviRa.Web.Gadgets
{
    public class ValueFiltersProvider : IProvideValueFilters
    {
        public string GetQuickValuesFilter2(Asset asset, IAttributeDefinition attributeDefinition)
        {
            return ValidValuesHelper.GetQuickValuesFilter2(asset, attributeDefinition);
        }
    }
}
