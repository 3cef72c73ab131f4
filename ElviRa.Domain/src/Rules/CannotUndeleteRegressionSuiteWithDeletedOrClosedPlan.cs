/*
 * Rejects undeleting a regression suite while its regression plan's final asset state is Closed or
 * higher, as a postvalidation built from three combined predicates.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class CannotUndeleteRegressionSuiteWithDeletedOrClosedPlan : RuleBase, IBusinessRule<IBusinessRuleContext>
    {
        /// <summary>
        /// Byte state values wrapped as expressions once and reused by every Process call.
        /// </summary>
        private readonly Expression _deleted = (byte)AssetState.Deleted;
        private readonly Expression _closed = (byte)AssetState.Closed;

        private IAttributeDefinition State;
        private IAttributeDefinition _planState;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _planState = meta.GetAttributeDefinition("RegressionSuite.RegressionPlan.AssetState");

            State = meta.GetAttributeDefinition("RegressionSuite.AssetState");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            // test if the RegressionSuite is being undeleted
            Predicate orig = Predicate.Equal(ctx.Original(State), _deleted);
            // Together with the original-state test this matches only a Deleted to non-Deleted
            // transition, so a suite that was never deleted is not checked.
            Predicate final = Predicate.NotEqual(ctx.Final(State), _deleted);
            // Check parent relations 
            Predicate parentClosed = Predicate.GreaterOrEqual(ctx.Final(_planState), _closed);
            ctx.AddPostvalidation(ConditionalThrow(Predicate.And(orig, final, parentClosed)));
        }
    }
}
