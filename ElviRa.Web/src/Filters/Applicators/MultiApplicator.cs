/*
 * Groups several applicators under one name and passes each filter call on to them. Saving,
 * resetting and query changes go only to children whose IsValid is true, while initial values are
 * gathered from every child. The group itself always reports valid and never mutating, and it can
 * be enumerated to reach its children.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.Util.Filters;

namespace ElviRa.Web.Filters.Applicators {
    public class MultiApplicator : IFilterApplicator, IEnumerable<IFilterApplicator> {
        private readonly string _name;
        private readonly IEnumerable<IFilterApplicator> _applicators;

        public string Name
        {
            get { return _name; }
        }

        public MultiApplicator(string name, params IFilterApplicator[] applicators) {
            _name = name;
            _applicators = applicators;
        }

        #region IFilterApplicator Members
        /// <summary>
        /// Every valid child is tried even after one succeeds, so one term can land in several
        /// resolvers. The result is true if any child saved it.
        /// </summary>
        public bool TryToSaveToResolver(QueryFilter.Term term) {
            var result = false;
            foreach (var filterApplicator in _applicators) {
                if (filterApplicator.IsValid) {
                    if (filterApplicator.TryToSaveToResolver(term)) {
                        result = true;
                    }
                }
            }
            return result;
        }
        
        public void ResetResolver() {
            foreach (var filterApplicator in _applicators) {
                if (filterApplicator.IsValid) {
                    filterApplicator.ResetResolver();
                }
            }
        }

        public void ModifyQuery(IQuery2 query) {
            foreach (var filterApplicator in _applicators) {
                if (filterApplicator.IsValid) {
                    filterApplicator.ModifyQuery(query);
                }
            }
        }

        /// <summary>
        /// Children are not filtered by IsValid here, and each child's values are merged into one
        /// provider.
        /// </summary>
        public FilterInitialValuesProvider ProvideInitialValues(Settings.IQuerySettings querySettings) {
            var provider = new FilterInitialValuesProvider();
            foreach (var filterApplicator in _applicators) {
                provider.AddValues(filterApplicator.ProvideInitialValues(querySettings));
            }
            return provider;
        }

        public bool ProvidesContextValues() {
            return _applicators.Any(app => app.ProvidesContextValues());
        }

        /// <summary>
        /// GetResolverKey is called with a null term, which DefaultApplicator-style children
        /// ignore. Keys the meta cannot resolve give null and are dropped.
        /// </summary>
        public IEnumerable<IFilterResolver> ProvideContextFilterResolvers(IFilterMeta filterMeta) {
            return _applicators.Where(app => app.ProvidesContextValues()).Select(app => filterMeta.TryGetResolver(app.GetResolverKey(null))).Where(r => r != null);
        }

        public bool CanApplyTerm(QueryFilter.Term term) {
            return _applicators.Any(app => app.IsValid && app.CanApplyTerm(term));
        }

        /// <summary>
        /// Returns the key of the first valid child that can apply the term, or null when none can.
        /// </summary>
        public string GetResolverKey(QueryFilter.Term term) {
            return _applicators.Where(app => app.IsValid && app.CanApplyTerm(term)).Select(app => app.GetResolverKey(term)).FirstOrDefault();
        }

        public bool IsValid
        {
            get { return true; }
        }

        public bool MutatesContext
        {
            get { return false; }
        }
        #endregion

        #region IEnumerable implemenatation
        IEnumerator<IFilterApplicator> IEnumerable<IFilterApplicator>.GetEnumerator()
        {
            return _applicators.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _applicators.GetEnumerator();
        }
        #endregion
    }
}
