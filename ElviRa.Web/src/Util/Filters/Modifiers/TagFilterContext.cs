/*
 * Passes tag filter values to the query's FilterContext under the filter's name, after reading the
 * loaded value as a JSON array of strings. The loaded value is used raw, without Helper.Convert.
 * The modifier never saves, never applies to terms and reports no context values. It offers a
 * NoFilterInitialValue for the given attribute definition when a value is set.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Modifiers;
using ElviRa.Web.Settings;
using Newtonsoft.Json;
using JsonConfiguration = ElviRa.Web.Util.Filters;
using ElviRa.Web.Controls.Forms;
using static ElviRa.QueryFilter;

namespace ElviRa.Web.Util.Filters.Modifiers
{
    public class TagFilterContext : IFilterModifier
    {
        private readonly string _filtername;

        public TagFilterContext(string filterName)
        {
            _filtername = filterName;
        }

        public bool TryToSave(Term term, IFilterValueSaver saver) => false;


        public void ModifyQuery(IQuery2 query, IFilterValueLoader loader)
        {
            var values = loader.LoadValue();

            if (values != null && values != "-")
            {
                // The value must be a JSON string array such as ["a","b"]. Malformed JSON makes
                // the deserializer throw.
                query.FilterContext[_filtername] = JsonConvert.DeserializeObject<string[]>(values);
            }
        }

        public JsonConfiguration.FilterInitialValuesProvider ProvideInitialValues(IQuerySettings query, IFilterValueLoader loader, string attributeDefToken)
        {
            var value = loader.LoadValue();

            if (value != null && value != "-")
            {
                // A null token, or one that does not convert, yields Empty.
                var attributeDefinition = attributeDefToken != null ? Helper.ToAttributeDefinition(attributeDefToken) : null;

                if (attributeDefinition == null)
                {
                    return JsonConfiguration.FilterInitialValuesProvider.Empty;
                }

                var initvaluesp = new NoFilterInitialValue
                {
                    AttributeDefinition = attributeDefinition
                };

                return new JsonConfiguration.FilterInitialValuesProvider(initvaluesp);
            }

            return JsonConfiguration.FilterInitialValuesProvider.Empty;
        }

        /// <summary>
        /// Returns false even though MutateContext is true.
        /// </summary>
        public bool ProvidesContextValues() => false;

        public bool CanApplyTerm(Term term) => false;

        public bool IsValid => true;

        public bool MutateContext => true;
    }
}
