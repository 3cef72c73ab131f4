/*
 * Copies a filter's loaded value into the query's FilterContext under the filter's name. The value
 * goes in as a single string, or as an Oid array when it contains '|'. The modifier never saves
 * terms. It applies to a term only when its configuration names an attribute definition that
 * matches the term's. For initial values it offers a NoFilterInitialValue for the given attribute
 * definition whenever a value is set.
 */
using System.Linq;
using Newtonsoft.Json;
using JsonConfiguration = ElviRa.Web.Util.Filters;
using static ElviRa.QueryFilter;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Modifiers;
using ElviRa.Web.Settings;
using ElviRa.Web.Controls.Forms;
using static ElviRa.Web.Filters.Modifiers.BaseModifier;
using ElviRa.Web.Controls;
using System;

namespace ElviRa.Web.Util.Filters.Modifiers
{
    public class QueryFilterContext : IFilterModifier
    {
        private readonly string _filtername;
        private readonly Configuration _configuration;

        /// <summary>
        /// configuration may be null, and then CanApplyTerm always returns false.
        /// </summary>
        public QueryFilterContext(string filterName, Configuration configuration = null)
        {
            _filtername = filterName;
            _configuration = configuration;
        }

        public bool TryToSave(Term term, IFilterValueSaver saver) => false;

        public void ModifyQuery(IQuery2 query, IFilterValueLoader loader)
        {
            var value = Helper.Convert(loader.LoadValue());

            // A null or "-" value leaves FilterContext untouched.
            if (value != null && value != "-")
            {
                // A '|' marks a list of Oid tokens, parsed against the global meta model and
                // stored as an array. The return skips the single-string assignment below.
                if (value.IndexOf('|') >= 0)
                {
                    var collection = new OidCollection(value, Global.MetaModel);
                    query.FilterContext[_filtername] = collection.ToArray();
                    return;
                }
                
                query.FilterContext[_filtername] = value;
            }
        }

        public bool CanApplyTerm(Term term)
        {
            // A missing configuration, a missing token or a token that does not resolve all give
            // null here, and so false.
            var attributeDef = _configuration?.AttributeDefinitionToken?.TryAttributeDefinition();

            if (attributeDef == null)
            {
                return false;
            }

            return MatchingDefinition(term.Definition, attributeDef);
        }

        public JsonConfiguration.FilterInitialValuesProvider ProvideInitialValues(IQuerySettings query, IFilterValueLoader loader, string attributeDefToken)
        {
            var value = Helper.Convert(loader.LoadValue());

            if (value != null && value != "-")
            {
                // A null token, or one that does not convert to an attribute definition, yields
                // Empty.
                var attributeDefinition = attributeDefToken != null ? Helper.ToAttributeDefinition(attributeDefToken) : null;

                if (attributeDefinition == null)
                {
                    return JsonConfiguration.FilterInitialValuesProvider.Empty;
                }

                // The provider carries only the attribute definition, not the loaded value itself.
                var initvaluesp = new NoFilterInitialValue
                {
                    AttributeDefinition = attributeDefinition
                };

                return new JsonConfiguration.FilterInitialValuesProvider(initvaluesp);
            }

            return JsonConfiguration.FilterInitialValuesProvider.Empty;
        }

        public bool ProvidesContextValues() => true;

        public bool IsValid => true;

        public bool MutateContext => true;
    }
}
