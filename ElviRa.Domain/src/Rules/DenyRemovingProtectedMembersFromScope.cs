/*
 * Blocks removing protected members from a scope: when the change removes any members, a
 * prevalidation throws if at least one removed member is marked protected in current member data.
 */
using System;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
    internal class DenyRemovingProtectedMembersFromScope : RuleBase, IBusinessRule {
        private IAssetType _scope;
        private IAttributeDefinition _scopeMembers;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _scope = meta.GetAssetType("Scope");
            _scopeMembers = _scope.GetAttributeDefinition("Members");
        }

        public void Process(IBusinessRuleContext ctx) {
            ThrowIfProtectedMemberRemovedFromScope(ctx);
        }

        private void ThrowIfProtectedMemberRemovedFromScope(IBusinessRuleContext ctx) {
            var removed = ctx.Removed(_scopeMembers);
            // With nothing removed no check is added, so no IN test is built over an empty list.
            if (removed.Items.Count > 0) {
                ctx.AddPrevalidation(ConditionalThrow(IsAnyProtectedMember(removed)));
            }
        }

        /// <summary>
        /// Builds an existence test that is true when any current member row in the given list has
        /// IsProtected set.
        /// </summary>
        static Predicate IsAnyProtectedMember(ListExpression members) {
            var query = new SimpleSelectStatement("Member_Now");
            query.Where(query["IsProtected"]);
            query.Where(Predicate.In(query["ID"], members));

            return Predicate.Exists(query);
        }
    }
}
