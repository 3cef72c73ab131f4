/*
 * Computes whether a project may be deleted as one AND of conditions. It must have a parent, the
 * user must be able to update it, its state must be below Closed, none of its filtered child
 * collections may have a row, and the add-child flags of the project and its parent must be
 * consistent. Initialize turns each collection into a filtered attribute definition, and
 * GetExpression wraps each one in NOT EXISTS so that a single qualifying row blocks deletion. All
 * definitions must be resolved before GetExpression runs.
 */
using System;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
	/// <summary>
	/// A project can be deleted only when it has a parent, is updatable, has no live children of
	/// any listed kind, and is below state 128.
	/// </summary>
	public class ScopeIsDeletable : IAttributeCalculation {
		/// <summary>
		/// Each collection field holds a filtered relation that GetExpression casts to
		/// SubqueryExpression; its filter decides which related rows count as blockers.
		/// </summary>
		private IAttributeDefinition _parent, _canUpdate,
			_workitems, _requests, _issues, _retrospecives,
			_goals, _children, _assetState, _canAddChild,
			_parentCanAddChild, _environments, _regressionPlans,
			_regressionTests, _rooms, _strategicThemes, _budgets;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_parent = assetType.GetAttributeDefinition("Parent");
			_canUpdate = assetType.GetAttributeDefinition("CanUpdate");
			// Work items count unless dead, but state 200 counts even though dead, so those still
			// block deletion.
			_workitems = assetType.GetAttributeDefinition("Workitems[AssetState!='" + AssetState.Dead + "'|AssetState='200']");
			// Unlike work items, these collections are filtered only against Deleted, so a
			// request, issue or other child that is dead but not deleted still blocks deletion.
			_requests = assetType.GetAttributeDefinition("Requests[AssetState!='" + AssetState.Deleted + "']");
			_issues = assetType.GetAttributeDefinition("Issues[AssetState!='" + AssetState.Deleted + "']");
			_retrospecives = assetType.GetAttributeDefinition("Retrospectives[AssetState!='" + AssetState.Deleted + "']");
			_goals = assetType.GetAttributeDefinition("Goals[AssetState!='" + AssetState.Deleted + "']");
			_children = assetType.GetAttributeDefinition("Children[AssetState!='" + AssetState.Deleted + "']");
			_assetState = assetType.GetAttributeDefinition(ModelBaseAssetDetails.AssetStateAttribute);
			// The name comes from CanAddChildAttributeCalculation, which keeps this definition and
			// the Parent path tied to that calculation's attribute name.
			_canAddChild = assetType.GetAttributeDefinition(CanAddChildAttributeCalculation.CanAddChildAttributeName);
			// Prefixing the name with Parent follows the parent link to read the parent's flag,
			// which parentadd in GetExpression weighs against this project's own flag.
			_parentCanAddChild = assetType.GetAttributeDefinition("Parent." + CanAddChildAttributeCalculation.CanAddChildAttributeName);
			_environments = assetType.GetAttributeDefinition("Environments[AssetState!='" + AssetState.Deleted + "']");
			_regressionPlans = assetType.GetAttributeDefinition("RegressionPlans[AssetState!='" + AssetState.Deleted + "']");
			_regressionTests = assetType.GetAttributeDefinition("RegressionTests[AssetState!='" + AssetState.Deleted + "']");
			_rooms = assetType.GetAttributeDefinition("Rooms[AssetState!='" + AssetState.Deleted + "']");
			_strategicThemes = assetType.GetAttributeDefinition("StrategicThemes[AssetState!='" + AssetState.Deleted + "']");
			_budgets = assetType.GetAttributeDefinition("Budgets[AssetState!='" + AssetState.Deleted + "']");			
		}

		public AttributeType ResultType
		{
			get { return AttributeType.Boolean; }
		}

		/// <summary>
		/// Example: a child project with update rights, a state below Closed and no blocking
		/// children still fails when its own CanAddChild is true and its parent's is false, because
		/// parentadd alone turns false.
		/// </summary>
		public Expression GetExpression(ICalculationContext ctx)
		{
			// Fails only when this project allows adding children and its parent does not; every
			// other combination passes.
			var parentadd = Predicate.NotAnd(Predicate.OfExpression(ctx.GetExpression(_canAddChild)), Predicate.NotExpression(ctx.GetExpression(_parentCanAddChild)));
			// The parent check keeps a root project from ever being deletable.
			return Predicate.And(
							Predicate.IsNotNull(ctx.GetExpression(_parent)),
							ctx.GetExpression(_canUpdate),
							Predicate.NotExists((SubqueryExpression)ctx.GetExpression(_children)),
							Predicate.NotExists((SubqueryExpression)ctx.GetExpression(_workitems)), 
							Predicate.NotExists((SubqueryExpression)ctx.GetExpression(_requests)),
							Predicate.NotExists((SubqueryExpression)ctx.GetExpression(_issues)),
							Predicate.NotExists((SubqueryExpression)ctx.GetExpression(_retrospecives)),
							Predicate.NotExists((SubqueryExpression)ctx.GetExpression(_goals)),
							Predicate.NotExists((SubqueryExpression)ctx.GetExpression(_environments)),
							Predicate.NotExists((SubqueryExpression)ctx.GetExpression(_regressionPlans)),
							Predicate.NotExists((SubqueryExpression)ctx.GetExpression(_regressionTests)),
							Predicate.NotExists((SubqueryExpression)ctx.GetExpression(_rooms)),
							Predicate.NotExists((SubqueryExpression)ctx.GetExpression(_strategicThemes)),
							Predicate.NotExists((SubqueryExpression)ctx.GetExpression(_budgets)),
							Predicate.LessThan(ctx.GetExpression(_assetState), (Expression)(byte)AssetState.Closed),
							parentadd);
		}
	}
}
