/*
 * Adds a prevalidation that throws with the message key BuildProject'CannotDeleteUsed when the
 * project's final asset state is Deleted or higher and at least one current BuildProjectScopes row
 * still references it. InternalInitialize must run first to resolve the asset state definition.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	public class BuildProjectCannotDeleteRelated : RuleBase, IBusinessRule<IBusinessRuleContext>
	{
		private IAttributeDefinition _assetstate;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			base.InternalInitialize(meta, initializer);
            _assetstate = meta.GetAttributeDefinition("BuildProject.AssetState");
		}

		public void Process(IBusinessRuleContext ctx)
		{
            SimpleSelectStatement select = new SimpleSelectStatement();
            select.Select(Expression.Count());
            var from = select.From("BuildProjectScopes");
            from.OnFieldEqual("BuildProjectID", ctx.ID);
            from.OnFieldIsNull("AuditEnd");
            // The state test sits in the join condition, so the count is zero whenever the project
            // is not being deleted.
            from.On(Predicate.GreaterOrEqual(ctx.Final(_assetstate), (byte)AssetState.Deleted));

            Predicate pred = Predicate.GreaterThan(
                Expression.Subquery(select),
                0);

            ctx.AddPrevalidation(ConditionalThrow(pred, "BuildProject'CannotDeleteUsed"));
		}
	}
}
