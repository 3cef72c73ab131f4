/*
 * Fails a capacity change, as a postvalidation, when another capacity row below Dead state shares
 * the same final scope, timebox, team and member. Process builds an EXISTS query over Capacity_Now
 * whose join conditions carry every comparison.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
    public class CapacityUniqueScopeTimeboxTeamAndMember : RuleBase, IBusinessRule<IBusinessRuleContext> {
        private IAttributeDefinition _capacityScope;
        private IAttributeDefinition _capacityTimebox;
        private IAttributeDefinition _capacityTeam;
        private IAttributeDefinition _capacityMember;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _capacityScope = meta.GetAttributeDefinition("Capacity.Scope");
            _capacityTimebox = meta.GetAttributeDefinition("Capacity.Timebox");
            _capacityTeam = meta.GetAttributeDefinition("Capacity.Team");
            _capacityMember = meta.GetAttributeDefinition("Capacity.Member");
        }

        public void Process(IBusinessRuleContext ctx) {
            var select = new SimpleSelectStatement();
            var from = select.From("Capacity_Now");
            // Excluding the asset's own ID keeps it from matching itself.
            from.On(Predicate.NotEqual(from["ID"], ctx.ID));
            // AssetState.Dead is passed as a Byte-typed literal, the same byte form the other
            // rules compare AssetState against.
            from.On(Predicate.LessThan(from["AssetState"], Expression.Literal(AssetState.Dead, System.Data.DbType.Byte)));

            from.OnFieldEqual("ScopeID", ctx.Final(_capacityScope));
            from.OnFieldEqual("TimeboxID", ctx.Final(_capacityTimebox));
            from.On(Predicate.Is(from["TeamID"], ctx.Final(_capacityTeam)));
            from.On(Predicate.Is(from["MemberID"], ctx.Final(_capacityMember)));

            // Any single matching row is enough to throw.
            Predicate predicate = Predicate.Exists(select);

            ctx.AddPostvalidation(ConditionalThrow(predicate));
        }
    }
}
