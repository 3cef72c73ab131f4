/*
 * Links one resolver, which stores a filter's current value, to one modifier, which turns that
 * value into query changes, and forwards each filter call to the modifier with the resolver. The
 * resolver and modifier either come straight from the caller or are looked up by the names found
 * in a profile. Members are virtual, so subclasses can swap in another resolver or pass themselves
 * to the modifier instead of the resolver.
 */
using System;
using ElviRa.Profile;
using ElviRa.Web.Settings;
using ElviRa.Web.Util.Filters;

namespace ElviRa.Web.Filters.Applicators {
    // made non-sealed, to be able to apply additional logic
    public class DefaultApplicator : IFilterApplicator {
        private readonly IFilterModifier _modifier;
        private readonly IFilterResolver _resolver;

        // identifies an attribute, which need to be filled for newly created Asset (E.g. Project for Story)
        public string AttributeDefTokenForNewAsset { get; }

        private readonly string _name;

        public string Name {
            get { return _name; }
        }

        /// <summary>
        /// The name is a fresh GUID and no attribute token for new assets is set, so
        /// ProvideInitialValues passes null.
        /// </summary>
        public DefaultApplicator(IFilterResolver resolver, IFilterModifier modifier) {
            _name = Guid.NewGuid().ToString();
            _resolver = resolver;
            _modifier = modifier;
        }

        public DefaultApplicator(IFilterResolver resolver, IFilterModifier modifier, string attribDefTokenForNewAsset) {
            _name = Guid.NewGuid().ToString();
            _resolver = resolver;
            _modifier = modifier;
            AttributeDefTokenForNewAsset = attribDefTokenForNewAsset;
        }

        /// <summary>
        /// Reads the Resolver and Modifier entries of the profile and resolves them through the
        /// filter meta. The name comes from the caller rather than a GUID, and no new-asset token
        /// is set.
        /// </summary>
        public DefaultApplicator(IProfile config, string name, IFilterMeta meta) {
            _name = name;
            var resolverName = config["Resolver"].Value;
            _resolver = meta.GetResolver(resolverName);
            var modifName = config["Modifier"].Value;
            _modifier = meta.GetModifier(modifName);
        }

        #region IFilterApplicator Members

        public virtual IFilterResolver Resolver {
            get { return _resolver; }
        }

        public IFilterModifier Modifier
        {
            get { return _modifier; }
        }

        public virtual bool TryToSaveToResolver(QueryFilter.Term term) {
            return Modifier.TryToSave(term, Resolver);
        }

        public virtual void ResetResolver() {
            Resolver.ResetValue();
        }

        public virtual void ModifyQuery(IQuery2 query) {
            Modifier.ModifyQuery(query, Resolver);
        }

        public virtual bool CanApplyTerm(QueryFilter.Term term) {
            return Modifier.CanApplyTerm(term);
        }

        /// <summary>
        /// The term is not used and every term maps to the resolver's name, so callers may pass
        /// null.
        /// </summary>
        public virtual string GetResolverKey(QueryFilter.Term term) {
            return Resolver.Name;
        }

        public FilterInitialValuesProvider ProvideInitialValues(IQuerySettings query) {
            return Modifier.ProvideInitialValues(query, Resolver, AttributeDefTokenForNewAsset);
        }

        public bool ProvidesContextValues() {
            return Modifier.ProvidesContextValues();
        }

        #endregion

        public virtual bool IsValid {
            get { return Modifier.IsValid; }
        }

        public virtual bool MutatesContext {
            get { return Modifier.MutateContext; }
        }
    }
}
