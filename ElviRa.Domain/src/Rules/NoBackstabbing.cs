/*
 * Forbids removing links between members and scopes from either side. Process checks the
 * Member.Scopes and Scope.Members relations in turn and throws a DataException at the first one
 * that has removals in this change.
 */
namespace ElviRa.Domain.Rules
{
    using System.Data;
    using ElviRa.Meta;
    using ElviRa.Model;
    using ElviRa.Relational;

    /**
       rule NoBackstabbing on Member, Scope:  
          Validate That removed nothing(Member.Scopes)   
          Validate That removed nothing(Scope.Members)  
       end rule  
   */
    public class NoBackstabbing : RuleBase, IBusinessRule
    {
        private IAttributeDefinition _memberScopes;
        private IAttributeDefinition _scopeMembers;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _memberScopes = meta.GetAttributeDefinition("Member.Scopes");
            _scopeMembers = meta.GetAttributeDefinition("Scope.Members");
        }

        public void Process(IBusinessRuleContext ctx) {
            ThrowIfAnyRemoved(_memberScopes, ctx);
            ThrowIfAnyRemoved(_scopeMembers, ctx);
        }

        private void ThrowIfAnyRemoved(IAttributeDefinition definition, IBusinessRuleContext ctx) {
            // The asset-type test skips a relation whose asset type the changed asset does not
            // match. Within a checked relation, a single removed item is enough to throw.
            if (ctx.MainAssetType.Is(definition.AssetType) && ctx.Removed(definition).Items.Count > 0)
                throw new DataException("Violation'" + Name);
        }
    }
}
