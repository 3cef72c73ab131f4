/*
 * Copy check for epics: the general workitem copy conditions must hold, and no non-deleted
 * descendant in SubsAndDown may sit in a closed scope, in a timebox with state code CLSD, or under
 * a closed parent.
 */
namespace ElviRa.Domain.Calculations
{
	using ElviRa.Meta;
	using ElviRa.Relational;

	public class EpicIsCopyValid : WorkitemIsCopyValid {
		private IAttributeDefinition _subsInClosedScope;
		private IAttributeDefinition _subsInClosedIteration;
		private IAttributeDefinition _subsInClosedParent;

		public override void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			base.Initialize(meta, assetType, initializer);
			_subsInClosedScope = assetType.GetAttributeDefinition("SubsAndDown[AssetState!='Deleted';Scope.AssetState='Closed']");
			_subsInClosedIteration = assetType.GetAttributeDefinition("SubsAndDown[AssetState!='Deleted';Timebox.State.Code='CLSD']");
			_subsInClosedParent = assetType.GetAttributeDefinition("SubsAndDown[AssetState!='Deleted';Parent.AssetState='Closed']");
		}

		protected override Predicate BuildPredicate(ICalculationContext ctx) {
			// Each filtered SubsAndDown attribute is cast to a subquery, and NotExists makes a
			// single matching descendant enough to fail the copy.
			return base.BuildPredicate(ctx).And(
						Predicate.And(
							Predicate.NotExists((SubqueryExpression) ctx.GetExpression(_subsInClosedScope)),
							Predicate.NotExists((SubqueryExpression) ctx.GetExpression(_subsInClosedIteration)),
							Predicate.NotExists((SubqueryExpression) ctx.GetExpression(_subsInClosedParent))));
		}
	}
}
