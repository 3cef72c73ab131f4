/*
 * Post-validation for a scope: looks in EffectiveACL for a row of the changing member on this
 * scope whose RightsMask has every bit of the ManageSecurity mask set, and the condition is true
 * when no such row exists.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
    /// <summary>
    /// initializer: NA
    /// </summary>
    public class ScopeMustHaveRightsToEditMembership : RuleBase {
        private Expression _needrights;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            // The mask is read from the meta model once, when the rule is initialised.
            _needrights = (Expression) meta.Rights("ManageSecurity").Mask;
        }

        public void Process(IBusinessRuleContext ctx) {
            var select = new SimpleSelectStatement();
            var aliasEffectiveACL = ctx.Generate.Alias("EditMembershipEffectiveACL");
            var eacl = select.From("EffectiveACL", aliasEffectiveACL);
            eacl.OnFieldEqual("MemberID", ctx.ChangedBy);
            eacl.OnFieldEqual("ScopeID", ctx.ID);
            select.Where(Predicate.AllBitsSet(eacl["RightsMask"], _needrights));
            ctx.AddPostvalidation(ConditionalThrow(Predicate.NotExists(select)));
        }
    }
}
