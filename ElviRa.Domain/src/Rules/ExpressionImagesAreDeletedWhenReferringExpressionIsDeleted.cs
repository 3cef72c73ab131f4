/*
 * When an expression's state goes from below Closed to Closed or Deleted, marks its images that
 * are below Deleted as Deleted and stamps them with this change's audit. The update is wrapped in
 * an IfStatement on the original and final states, so the condition is evaluated as part of the
 * cascade and not in C#.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	internal class ExpressionImagesAreDeletedWhenReferringExpressionIsDeleted : RuleBase
	{
		static readonly byte[] Empty = { };

		static readonly Expression Deleted = (byte) AssetState.Deleted;
		static readonly Expression Closed = (byte) AssetState.Closed;

		private IAttributeDefinition _expressionState;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			_expressionState = meta.GetAttributeDefinition("Expression.AssetState");
		}

		public void Process(IBusinessRuleContext ctx)
		{
			UpdateStatement updateStatement = ctx.UpdateStatementWithHistoryTracking("ExpressionImage_Now");

			updateStatement.Update("AssetState", Deleted);
			updateStatement.Update("AuditBegin", ctx.Audit);
			updateStatement.WhereFieldEqual("ExpressionID", ctx.ID);
			// Images already at Deleted or higher are not touched again.
			updateStatement.Where(updateStatement["AssetState"].IsLessThan(Deleted));

			// Both conditions must hold: the final state is Deleted or Closed, and the original
			// state was below Closed.
			IfStatement conditional = new IfStatement(
				Predicate.And(
					Predicate.Or(Predicate.Equal(ctx.Final(_expressionState), Deleted),
								 Predicate.Equal(ctx.Final(_expressionState), Closed)),
					Predicate.LessThan(ctx.Original(_expressionState), Closed)),
					updateStatement);

			ctx.AddCascadingChange(conditional);
		}
	}
}
