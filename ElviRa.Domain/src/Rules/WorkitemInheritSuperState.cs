/*
 * When a workitem's super changes and the same change does not set its asset state, the asset
 * state is copied from the super's, falling back to Active when that is null.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules {
	public class WorkitemInheritSuperState : RuleBase, IAssignmentRule {
		IAttributeDefinition _assetstate;
		IAttributeDefinition _superAssetState;
		IAttributeDefinition _super;

		protected override void InternalInitialize(IMetaModel meta, string initializer) {
			_assetstate = meta.GetAttributeDefinition("Workitem.AssetState");
			_superAssetState = meta.GetAttributeDefinition("Workitem.Super.AssetState");
			_super = meta.GetAttributeDefinition("Workitem.Super");
		}

		public void Process(IAssignmentRuleContext ctx) {
			// An asset state given explicitly in the change takes precedence over inheritance.
			if (ctx.HasNewValue(_super) && !ctx.HasNewValue(_assetstate)) {
				var superAssetState = ctx.Final(_superAssetState);
				var active = Expression.Infer(AssetState.Active);
				ctx.SetNewValue(_assetstate, Expression.IfNull(superAssetState, active));
			}
		}
	}
}
