/*
 * Rewrites the asset state being saved for an expression. Deleting an expression that still has
 * non-deleted replies stores state 128 instead. Every other change keeps its final state.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class ExpressionWithRepliesWillBeRedacted : RuleBase, IBusinessRule
    {
        private ExpressionMetaRuleHelper _helper;
        private IAttributeDefinition _assetState;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _helper = new ExpressionMetaRuleHelper(meta);
            _assetState = meta.GetAttributeDefinition("Expression.AssetState");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            // The case defaults to the final state, so only a delete with replies changes it. For
            // example, an edit of an expression with replies keeps its state.
            var redactedState = Expression.Case(ctx.Final(_assetState));
            redactedState.Add(_helper.ExpressionIsBeingDeleted(ctx) & _helper.ExpressionHasReplies(ctx),
                    (byte)128);

            var assignRedactedState = new SimpleSelectStatement();
            // The result replaces the new value of the main asset type's AssetState field update.
            assignRedactedState.Assign(ctx.GetFieldUpdate(ctx.MainAssetType, "AssetState").NewValue, redactedState);
            ctx.AddNewValueAssignment(assignRedactedState);
        }
    }
}
