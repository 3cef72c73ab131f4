/*
 * Pre-validation for Schedule: the condition is true when the schedule's AssetState goes from
 * below Closed to Closed or higher while any scheduled scope whose AssetState is not Closed
 * exists.
 */
using ElviRa.Meta;
using ElviRa.Relational;



namespace ElviRa.Domain.Rules {
    public class ScheduleMustNotHaveActiveScopes : RuleBase {
        private readonly Expression ClosedState = (byte)AssetState.Closed;
        private IAttributeDefinition _assetState;
        private IAttributeDefinition _scopes;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _assetState = meta.GetAttributeDefinition("Schedule.AssetState");
            // The filter excludes only scopes in exactly the Closed state; any other state still
            // counts.
            _scopes = meta.GetAttributeDefinition("Schedule.ScheduledScopes[AssetState!='Closed']");
        }

        public void Process(IBusinessRuleContext ctx) {
            var condition = Predicate.And(
                Predicate.LessThan(ctx.Original(_assetState), ClosedState),
                Predicate.GreaterOrEqual(ctx.Final(_assetState), ClosedState),
                Predicate.Exists((SubqueryExpression)ctx.Final(_scopes))
            );

            ctx.AddPrevalidation(ConditionalThrow(condition));
        }
    }

}
