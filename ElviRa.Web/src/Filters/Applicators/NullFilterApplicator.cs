/*
 * Stands in where an applicator is required but none should act. Every call does nothing, returns
 * false or null, or gives the empty initial-values provider. Null is one shared instance. IsValid
 * is true, so a MultiApplicator passes calls to it, and those calls have no effect.
 */
using ElviRa.Web.Settings;
using ElviRa.Web.Util.Filters;

namespace ElviRa.Web.Filters.Applicators {
    public class NullFilterApplicator : IFilterApplicator {
        public static IFilterApplicator Null = new NullFilterApplicator();

        public NullFilterApplicator() {
        }

        #region IFilterApplicator Members

        public string Name {
            get { return null; }
        }
        /// <summary>
        /// No other member here uses Key, and like Name it is always null.
        /// </summary>
        public string Key {
            get { return null; }
        }
        public bool TryToSaveToResolver(QueryFilter.Term term) {
            return false;
        }

        public void ResetResolver() {
        }

        public void ModifyQuery(IQuery2 query) {
        }

        public bool CanApplyTerm(QueryFilter.Term filterterm) {
            return false;
        }

        public string GetResolverKey(QueryFilter.Term filterterm) {
            return null;
        }

        public FilterInitialValuesProvider ProvideInitialValues(IQuerySettings query) {
            return FilterInitialValuesProvider.Empty;
        }

        public bool ProvidesContextValues() {
            return false;
        }

        #endregion

        public bool IsValid {
            get { return true; }
        }

        public bool MutatesContext {
            get { return false; }
        }
    }
}
