/*
 * Adds a guard to DefaultApplicator: saving a term, changing a query and resetting the resolver
 * happen only while the predicate evaluates true.
 */
using ElviRa.Web.Predicates;

namespace ElviRa.Web.Filters.Applicators
{
    public class PredicateApplicator : DefaultApplicator
    {
        private readonly Predicate _predicate;

        public PredicateApplicator(IFilterResolver resolver, IFilterModifier modifier, Predicate predicate) : base(resolver, modifier)
        {
            _predicate = predicate;
        }

        public override bool TryToSaveToResolver(QueryFilter.Term term)
        {
            if (!TestPredicate()) {
                return false;
            }
            return base.TryToSaveToResolver(term);
        }

        public override void ModifyQuery(IQuery2 query)
        {
            if (!TestPredicate()) {
                return;
            }
            base.ModifyQuery(query);
        }

        public override void ResetResolver() {
            if (!TestPredicate()) {
                return;
            }
            base.ResetResolver();
        }

        /// <summary>
        /// The predicate is evaluated anew on each call. CanApplyTerm and ProvideInitialValues are
        /// not guarded, so CanApplyTerm can be true while TryToSaveToResolver returns false.
        /// </summary>
        private bool TestPredicate()
        {
            return _predicate.Evaluate();
        }
    }
}
