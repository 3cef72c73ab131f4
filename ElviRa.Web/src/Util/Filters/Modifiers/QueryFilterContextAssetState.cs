/*
 * Puts the loaded asset state value into the query's FilterContext under the fixed key
 * "$AssetState". Only null is skipped, so "-" is stored as it is. The modifier never saves terms
 * and never applies to them. When a real value is set, it returns a provider built with no
 * arguments.
 */
using Newtonsoft.Json;
using JsonConfiguration = ElviRa.Web.Util.Filters;
using static ElviRa.QueryFilter;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Modifiers;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Util.Filters.Modifiers
{
    public class QueryFilterContextAssetState : IFilterModifier
    {

        public QueryFilterContextAssetState()
        {
        }

        public bool TryToSave(Term term, IFilterValueSaver saver) => false;

        public void ModifyQuery(IQuery2 query, IFilterValueLoader loader)
        {
            var value = Helper.Convert(loader.LoadValue());
         
            if (value != null)
            {
                // A "-" value also reaches this line and is stored unchanged.
                query.FilterContext["$AssetState"] = value;
            }
        }

        public bool CanApplyTerm(Term term) => false;

        public JsonConfiguration.FilterInitialValuesProvider ProvideInitialValues(IQuerySettings query, IFilterValueLoader loader, string attributeDefToken)
        {
            var value = Helper.Convert(loader.LoadValue());
            // The query and the attribute definition token are ignored, and only the loaded value
            // decides the result.
            return value != null && value != "-" ? new JsonConfiguration.FilterInitialValuesProvider() : JsonConfiguration.FilterInitialValuesProvider.Empty;
        }

        public bool ProvidesContextValues() => true;

        public bool IsValid => true;

        public bool MutateContext => true;
    }
}
