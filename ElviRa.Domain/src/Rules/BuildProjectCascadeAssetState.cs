/*
 * Copies a build project's final asset state onto each of its build runs as a cascading change,
 * updating their BaseAsset_Now rows with history tracking and stamping AuditBegin with the current
 * audit.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
	public class BuildProjectCascadeAssetState : RuleBase, IBusinessRule<IBusinessRuleContext>
	{
		private IAttributeDefinition _assetstate;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			base.InternalInitialize(meta, initializer);
            _assetstate = meta.GetAttributeDefinition("BuildProject.AssetState");
		}

		public void Process(IBusinessRuleContext ctx)
		{
			var update = ctx.UpdateStatementWithHistoryTracking("BaseAsset_Now");
			update.Update("AuditBegin", ctx.Audit);
			update.Update("AssetState", ctx.Final(_assetstate));

			var from = update.From("BuildRun_Now", "R");
			update.WhereFieldEqual("ID", from["ID"]);
			update.Where(Predicate.Equal(from["BuildProjectID"], ctx.ID));

            // Runs already at Dead or higher keep their state.
            update.Where(Predicate.LessThan(update["AssetState"], (byte)AssetState.Dead));

			ctx.AddCascadingChange(update);
		}
	}
}
