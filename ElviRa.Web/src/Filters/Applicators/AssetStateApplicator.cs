/*
 * Applies an asset-state filter. The resolver passed in holds the selected value, and a fixed
 * state modifier, built once in the constructor, does the work. Every filter call forwards to that
 * modifier together with the resolver, so saving a term, changing a query and supplying initial
 * values all go through the same pair. The name is a fresh GUID for each instance, and an empty
 * string is passed where other applicators pass an attribute token for new assets.
 */
using System;
using ElviRa.Web.Settings;
using ElviRa.Web.Util.Filters;

namespace ElviRa.Web.Filters.Applicators {
    public class AssetStateApplicator : IFilterApplicator {
        private IFilterModifier _modifier;
        private readonly IFilterResolver _resolver;
        private readonly string _name;

        public string Name {
            get { return _name; }
        }

        public AssetStateApplicator(IFilterResolver assetStatesResolver) {
            _name = Guid.NewGuid().ToString();
            _resolver = assetStatesResolver;
            _modifier = ModifierManager.AssetStateModifier.Include();
        }

        #region IFilterApplicator Members

        public virtual IFilterResolver Resolver {
            get { return _resolver; }
        }

        public virtual bool TryToSaveToResolver(QueryFilter.Term term) {
            return _modifier.TryToSave(term, Resolver);
        }

        public virtual void ResetResolver() {
            Resolver.ResetValue();
        }

        public virtual void ModifyQuery(IQuery2 query) {
            _modifier.ModifyQuery(query, Resolver);
        }

        public virtual bool CanApplyTerm(QueryFilter.Term term) {
            return _modifier.CanApplyTerm(term);
        }

        /// <summary>
        /// The term is ignored, so every term maps to the resolver's name.
        /// </summary>
        public virtual string GetResolverKey(QueryFilter.Term term) {
            return Resolver.Name;
        }

        public FilterInitialValuesProvider ProvideInitialValues(IQuerySettings query) {
            return _modifier.ProvideInitialValues(query, Resolver, string.Empty);
        }

        public bool ProvidesContextValues() {
            return _modifier.ProvidesContextValues();
        }

        #endregion

        public virtual bool IsValid {
            get { return _modifier.IsValid; }
        }

        public virtual bool MutatesContext {
            get { return _modifier.MutateContext; }
        }
    }
}
