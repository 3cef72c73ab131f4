namespace ElviRa.Domain.Rules
{
    using ElviRa.Meta;
    using ElviRa.Model;
    using ElviRa.Relational;

    /*  rule CollaboratorsAreCreatedWithAssetStateCollaborator based on Member
        on preevaluation
        where
          Member.AssetState is not changed and
          (Member.IsCollaborator is null or Member.IsCollaborator = true)
        do
          set AssetState to this if null A else if !A then A where
            A is AssetStates.Collaborator
     */
    public class CollaboratorsAreCreatedWithAssetStateCollaborator : RuleBase, IAssignmentRule
    {
        private IAttributeDefinition _memberAssetState;
        private IAttributeDefinition _memberIsCollaborator;

        protected override void InternalInitialize(IMetaModel meta, string initializer) {
            _memberAssetState = meta.GetAttributeDefinition("Member.AssetState");
            _memberIsCollaborator = meta.GetAttributeDefinition("Member.IsCollaborator");
        }

        public void Process(IAssignmentRuleContext ctx) {
            // An explicit AssetState in the same change always wins; this rule only fills in a
            // value when none was given.
            if (ctx.HasNewValue(_memberAssetState))
                return;

            // Falls back to the original state, or Active when that is null, whenever
            // IsCollaborator is neither true nor false.
            var caseExpression = Expression.Case(Expression.IfNull(ctx.Original(_memberAssetState), 
                (byte) AssetStates.Active));
            // IsCollaborator true gives Collaborator and false gives Active; a null IsCollaborator
            // leaves the fallback value.
            caseExpression.Add(ctx.Final(_memberIsCollaborator), (byte)AssetStates.Collaborator);
            caseExpression.Add(ctx.Final(_memberIsCollaborator).Is(false), (byte)AssetStates.Active);
            ctx.SetNewValue(_memberAssetState, caseExpression);
        }
    }    
}
