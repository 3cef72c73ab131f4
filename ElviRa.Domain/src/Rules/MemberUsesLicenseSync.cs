/*
 * Assignment rule that recomputes Member.UsesLicense as a predicate over the member's final
 * attributes and assigns that predicate as the new value, instead of validating anything.
 * UsesALicense combines four helper conditions, and each helper yields one condition evaluated at
 * the data level.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
    class MemberUsesLicenseSync : RuleBase, IAssignmentRule {
        private IAttributeDefinition UsesLicenseAttdef;
        private IAttributeDefinition UsernameAttdef;
        private IAttributeDefinition AssetStateAttdef;
        private IAttributeDefinition IsCollaboratorAttdef;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            base.InternalInitialize(meta, initializer);
            this.UsesLicenseAttdef = meta.GetAttributeDefinition("Member.UsesLicense");
            this.UsernameAttdef = meta.GetAttributeDefinition("Member.Username");
            this.AssetStateAttdef = meta.GetAttributeDefinition("Member.AssetState");
            this.IsCollaboratorAttdef = meta.GetAttributeDefinition("Member.IsCollaborator");
        }

        /// <summary>
        /// Keeps UsesLicense in step with the member's other attributes on every save.
        /// </summary>
        public void Process(IAssignmentRuleContext ctx) {
            ctx.SetNewValue(this.UsesLicenseAttdef, this.UsesALicense(ctx));
        }

        /// <summary>
        /// All four conditions must hold. For example, a member other than ID 20 with a username, a
        /// state of Active and IsCollaborator false gets true, while the same member with a null
        /// username gets false.
        /// </summary>
        private Predicate UsesALicense(IBusinessRuleContext ctx) {
            return this.NotAdmin(ctx)
                .And(this.UsernameNotNull(ctx))
                .And(this.AssetStateLessThanClosed(ctx))
                .And(this.NotCollaborator(ctx));
        }

        /// <summary>
        /// Compares the asset's own ID with the fixed value 20, so the member with that ID never
        /// counts toward a license.
        /// </summary>
        private Predicate NotAdmin(IBusinessRuleContext ctx) { return ctx.ID.NotEqualTo(20); }
        private Predicate UsernameNotNull(IBusinessRuleContext ctx) { return ctx.Final(this.UsernameAttdef).IsNotNull(); }
        private Predicate NotCollaborator(IBusinessRuleContext ctx) { return ctx.Final(this.IsCollaboratorAttdef).Is(false); }

        private Predicate AssetStateLessThanClosed(IBusinessRuleContext ctx) {
            // A null state is treated as Active, so a member with no stored state still qualifies.
            // States at or above Closed in byte order fail.
            var assetstateExpr = ctx.Final(this.AssetStateAttdef).IfNullThen((byte)AssetState.Active);
            return assetstateExpr.IsLessThan((byte)AssetState.Closed);
        }
    }
}
