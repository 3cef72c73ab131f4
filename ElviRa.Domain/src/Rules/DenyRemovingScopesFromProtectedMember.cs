/*
 * Rejects a change that removes scopes from a Member which was protected before the change. The
 * attribute definitions are resolved once at initialization and reused by every call to Process.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
    internal class DenyRemovingScopesFromProtectedMember : RuleBase, IBusinessRule {
        private IAssetType _member;
        private IAttributeDefinition _memberScopes;
        private IAttributeDefinition _memberIsProtected;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _member = meta.GetAssetType("Member");
            _memberScopes = _member.GetAttributeDefinition("Scopes");
            _memberIsProtected = _member.GetAttributeDefinition("IsProtected");
        }

        public void Process(IBusinessRuleContext ctx) {
            ThrowIfScopeRemovedFromProtectedMember(ctx);
        }

        private void ThrowIfScopeRemovedFromProtectedMember(IBusinessRuleContext ctx) {
            var removedScopes = ctx.Removed(_memberScopes);
            var removedScopesCount = removedScopes.Items.Count;
            // The count is checked while the statement is being built, so no prevalidation is
            // queued when the change removes no scopes.
            if (removedScopesCount > 0) {
                // The original flag is used, so a Member stays guarded even if the same change
                // also clears IsProtected.
                ctx.AddPrevalidation(ConditionalThrow((Predicate)ctx.Original(_memberIsProtected)));
            }
        }
    }
}
