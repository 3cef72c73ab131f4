/*
 * Rejects, after the change, a member whose final state breaks the collaborator rule. The member
 * passes when AssetState is Revoked or Deleted, or when IsCollaborator equals the result of
 * testing AssetState against Collaborator. Otherwise ConditionalThrow fires as a postvalidation.
 */
namespace ElviRa.Domain.Rules
{
    using ElviRa.Meta;
    using ElviRa.Model;
    using ElviRa.Relational;

    /*  rule CollaboratorsMustHaveAssetStateCollaboratorOrDeleted based on Member 
     *   validation   
     *   postvalidation 
        where 
           Member.AssetState not in (AssetStates.Collaborator, AssetStates.Deleted) 
           and Member.IsCollaborator not = true
     */
    public class CollaboratorsMustHaveAssetStateCollaboratorOrDeleted : RuleBase, IBusinessRule
    {
        private IAttributeDefinition _memberAssetState;
        private IAttributeDefinition _memberIsCollaborator;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _memberAssetState = meta.GetAttributeDefinition("Member.AssetState");
            _memberIsCollaborator = meta.GetAttributeDefinition("Member.IsCollaborator");
        }

        public void Process(IBusinessRuleContext ctx) {
            var actual = ctx.Final(_memberAssetState);
            // True when the flag and the state agree: a collaborator must be in Collaborator
            // state, and a non-collaborator must not. For example, IsCollaborator true with state
            // Active gives false.
            var expr = Predicate.Equal(ctx.Final(_memberIsCollaborator), Predicate.Equal(actual, (byte) AssetStates.Collaborator));
            var exprDeleted = Predicate.Equal(actual, (byte) AssetStates.Deleted);
            var revokedExpr = Predicate.Equal(actual, (byte) AssetStates.Revoked);

            // Reverse turns the combined pass condition into the failure condition handed to
            // ConditionalThrow.
            ctx.AddPostvalidation(ConditionalThrow(revokedExpr.Or(exprDeleted.Or(expr)).Reverse()));
        }
    }
}
