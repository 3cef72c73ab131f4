/*
 * A workitem may be deleted when five conditions hold together: its scope is below Closed or is
 * Deleted, its timebox state is not the closed key, CanUpdate is true, no Subs match the filter,
 * and its own AssetState is below Closed or equal to Template.
 */
namespace ElviRa.Domain.Calculations
{
	using ElviRa.Meta;
	using ElviRa.Relational;

	public class WorkitemIsDeletable : IAttributeCalculation {
		private IAttributeDefinition _scopestate;
		private IAttributeDefinition _timeboxstatecode;
		private IAttributeDefinition _canupdate;
		private IAttributeDefinition _assetstate;
		private IAttributeDefinition _subitems;
		private readonly Expression _closed = (Expression)(byte)AssetState.Closed;
		private readonly Expression _deleted = (Expression)(byte)AssetState.Deleted;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_scopestate = assetType.GetAttributeDefinition("Scope.AssetState");
			_timeboxstatecode = assetType.GetAttributeDefinition("Timebox.State.Code");
			_canupdate = assetType.GetAttributeDefinition("CanUpdate");
			_assetstate = assetType.GetAttributeDefinition("AssetState");
			// Subs are filtered with AssetState!='Dead'|AssetState='200', so only sub-items
			// matching that filter block deletion through NotExists.
			_subitems = assetType.GetAttributeDefinition("Subs[AssetState!='Dead'|AssetState='200']");
		}

		public AttributeType ResultType => AttributeType.Boolean;

		public Expression GetExpression(ICalculationContext ctx) {
			// AssetState and the scope state are read once into locals because each one is used in
			// two branches of its Or.
			Expression assetstate = ctx.GetExpression(_assetstate);
			Expression scopestate = ctx.GetExpression(_scopestate);
			return Predicate.And(
					Predicate.Or(Predicate.LessThan(scopestate, _closed), Predicate.Equal(scopestate, _deleted)),
					Predicate.IsNot(ctx.GetExpression(_timeboxstatecode), TimeboxStateList.ClosedKeyExpression),
					Predicate.OfExpression(ctx.GetExpression(_canupdate)),
					Predicate.NotExists((SubqueryExpression) ctx.GetExpression(_subitems)),
					Predicate.Or(Predicate.LessThan(assetstate, _closed), Predicate.Equal(assetstate, (Expression)(byte)AssetState.Template)));
		}
	}
}
