/*
 * Keeps one resolver but picks between two modifiers by that resolver's current value: the
 * alternate modifier when the value equals the alternate value, the default one otherwise. The
 * choice is made again on every call, so validity, context mutation, term handling and query
 * changes all follow the value as it stands at that moment.
 */
using ElviRa.Web.Settings;
using ElviRa.Web.Util.Filters;

namespace ElviRa.Web.Filters.Applicators {
    public class SwitchApplicator : IFilterApplicator {
        private readonly string _name;
        public string Name
        {
            get { return _name; }
        }
        
        private readonly IFilterResolver _resolver;
        private readonly IFilterModifier _defaultModifier;
        private readonly string _alternateValue;
        private readonly IFilterModifier _alternateModifier;

        public bool MutatesContext {
            get { return Modifier.MutateContext; }
        }
        
        // identifies an attribute, which need to be filled for newly created Asset (E.g. Project for Story)
        public string AttributeDefTokenForNewAsset { get; }

        public SwitchApplicator(string name, IFilterResolver resolver, IFilterModifier defaultModifier, string alternateValue, IFilterModifier alternateModifier, string attribDefTokenForNewAsset = null) {
            _name = name;
            _resolver = resolver;
            _defaultModifier = defaultModifier;
            _alternateValue = alternateValue;
            _alternateModifier = alternateModifier;
            AttributeDefTokenForNewAsset = attribDefTokenForNewAsset;
        }

        /// <summary>
        /// Uses ordinal string comparison, and null matches only a null alternate value. Example:
        /// with alternate value "A", a stored "A" picks the alternate modifier, while "a" or null
        /// picks the default.
        /// </summary>
        private IFilterModifier Modifier {
            get {
                var value = _resolver.LoadCurrentValue();
                return (value == _alternateValue) ? _alternateModifier : _defaultModifier;
            }
        }

        /// <summary>
        /// The modifier is picked from the value held before this term is saved.
        /// </summary>
        public bool TryToSaveToResolver(QueryFilter.Term term) {
            return Modifier.TryToSave(term, _resolver);
        }

        public void ResetResolver() {
            _resolver.ResetValue();
        }

        public void ModifyQuery(IQuery2 query) {
            Modifier.ModifyQuery(query, _resolver);
        }

        public FilterInitialValuesProvider ProvideInitialValues(IQuerySettings query) {
            return Modifier.ProvideInitialValues(query, _resolver, AttributeDefTokenForNewAsset);
        }

        public bool ProvidesContextValues() {
            return Modifier.ProvidesContextValues();
        }

        public bool CanApplyTerm(QueryFilter.Term term) {
            return Modifier.CanApplyTerm(term);
        }

        /// <summary>
        /// The term is ignored, so the key is always the resolver's name.
        /// </summary>
        public string GetResolverKey(QueryFilter.Term term) {
            return _resolver.Name;
        }

        public bool IsValid {
            get { return Modifier.IsValid; }
        }
    }
}
