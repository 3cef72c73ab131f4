/*
 * Rejects undeleting a test set while its regression suite's final asset state is Closed or
 * higher, checked as a postvalidation.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class CannotUndeleteTestSetWithDeletedOrClosedTestSuite : RuleBase, IBusinessRule<IBusinessRuleContext>
    {
        private readonly Expression _deleted = (byte)AssetState.Deleted;
        private readonly Expression _closed = (byte)AssetState.Closed;

        private IAttributeDefinition State;
        private IAttributeDefinition _suiteState;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            // The path goes through the test set's RegressionSuite relation, so the check reads
            // the parent suite's state, not the test set's own.
            _suiteState = meta.GetAttributeDefinition("TestSet.RegressionSuite.AssetState");

            State = meta.GetAttributeDefinition("TestSet.AssetState");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            // test if the TestSet is being undeleted
            Predicate orig = Predicate.Equal(ctx.Original(State), _deleted);
            // A change that leaves the test set Deleted, or one that starts from a non-deleted
            // state, fails one of the two tests and never throws.
            Predicate final = Predicate.NotEqual(ctx.Final(State), _deleted);
            // Check parent relations 
            Predicate parentClosed = Predicate.GreaterOrEqual(ctx.Final(_suiteState), _closed);
            ctx.AddPostvalidation(ConditionalThrow(Predicate.And(orig, final, parentClosed)));
        }
    }
}
