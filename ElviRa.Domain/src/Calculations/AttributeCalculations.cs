/*
 * Supplies Relation-typed calculations that decide whether an asset may be inactivated,
 * reactivated, promoted or revoked, or whether it counts as revoked. Each follows the same
 * contract. Initialize resolves attribute definitions against the asset type, and for the revoke
 * checks a privilege mask from the meta model. GetExpression then combines them through the
 * context into a predicate. Inactivate checks require a state below Closed, and reactivate checks
 * require exactly Closed. Some add conditions on CanUpdate, child subqueries, ownership or the
 * instigator's default-role privileges.
 */
namespace ElviRa.Domain.Calculations {
	using Meta;
	using Relational;


	using System.Data;
	using System;
	using System.Linq;

	public class RequestIsInactivateValid : IAttributeCalculation {
		private IAttributeDefinition _assetstate;

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			// Any state below Closed qualifies, so a Closed asset, and any state ordered after
			// Closed, cannot be inactivated.
			return Predicate.LessThan(ctx.GetExpression(_assetstate), (Expression)(byte)AssetState.Closed);
		}
	}

	public class GoalIsReactivateValid : IAttributeCalculation {
		private IAttributeDefinition _assetstate;

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			// Only an exactly Closed state passes; a state ordered above Closed fails both this
			// test and the below-Closed inactivate test.
			return Predicate.Equal(ctx.GetExpression(_assetstate), (Expression)(byte)AssetState.Closed);
		}
	}

	public class GoalIsInactivateValid : IAttributeCalculation {
		private IAttributeDefinition _assetstate;

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			return Predicate.LessThan(ctx.GetExpression(_assetstate), (Expression)(byte)AssetState.Closed);
		}
	}

	public class StrategicThemeIsReactivateValid : IAttributeCalculation {
		private IAttributeDefinition _assetstate;

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			return Predicate.Equal(ctx.GetExpression(_assetstate), (Expression)(byte)AssetState.Closed);
		}
	}

	public class StrategicThemeIsInactivateValid : IAttributeCalculation {
		private IAttributeDefinition _assetstate;

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			return Predicate.LessThan(ctx.GetExpression(_assetstate), (Expression)(byte)AssetState.Closed);
		}
	}

	public class BundleIsInactivateValid : IAttributeCalculation {
		private IAttributeDefinition _assetstate;

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			return Predicate.LessThan(ctx.GetExpression(_assetstate), (Expression)(byte)AssetState.Closed);
		}
	}

	public class BudgetIsReactivateValid : IAttributeCalculation {
		private IAttributeDefinition _assetstate;

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			return Predicate.Equal(ctx.GetExpression(_assetstate), (Expression)(byte)AssetState.Closed);
		}
	}

	public class BudgetIsInactivateValid : IAttributeCalculation {
		private IAttributeDefinition _assetstate;

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			// The literal is rebuilt on each call rather than held in a field, but the predicate
			// is the same below-Closed test as the other inactivate checks.
			Expression _closed = (Expression)(byte)AssetState.Closed;
			return Predicate.LessThan(ctx.GetExpression(_assetstate), _closed);
		}
	}

	public class RetrospectiveIsInactivateValid : IAttributeCalculation {
		private IAttributeDefinition _assetstate;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public Expression GetExpression(ICalculationContext ctx) {
			return Predicate.LessThan(ctx.GetExpression(_assetstate), (Expression)(byte)AssetState.Closed);
		}
	}

	public class RetrospectiveIsReactivateValid : IAttributeCalculation {
		private IAttributeDefinition _assetstate;

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			return Predicate.Equal(ctx.GetExpression(_assetstate), (Expression)(byte)AssetState.Closed);
		}
	}

	/// <summary>
	/// Relies on _assetstate and _closed inherited from BuildProjectStateCheck; the two subclasses
	/// differ only in the predicate they return.
	/// </summary>
	public class BuildProjectIsInactivateValid : BuildProjectStateCheck {
		protected override Predicate GetPredicate(ICalculationContext ctx) {
			return Predicate.LessThan(ctx.GetExpression(_assetstate),_closed);
		}
	}

	public class BuildProjectIsReactivateValid : BuildProjectStateCheck {
		protected override Predicate GetPredicate(ICalculationContext ctx) {
			// Equality with the inherited _closed, matching the reactivate checks that build their
			// own Closed literal.
			return Predicate.Equal(ctx.GetExpression(_assetstate), _closed);
		}
	}

	public class ReleaseIsInactivateValid : IAttributeCalculation {
		private IAttributeDefinition _assetstate;
		/// <summary>
		/// CanUpdate is read as an expression and used directly as one term of the conjunction.
		/// </summary>
		private IAttributeDefinition _canUpdate;
		private IAttributeDefinition _activeEpics;
		private IAttributeDefinition _activePrimaryWorkitems;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
			_canUpdate = assetType.GetAttributeDefinition("CanUpdate");
			// The bracketed filter restricts each relation to children whose AssetState is not
			// Closed, and GetExpression expects the resolved expression to be a subquery over
			// those children.
			_activeEpics = assetType.GetAttributeDefinition("Epics[AssetState!='Closed']");
			_activePrimaryWorkitems = assetType.GetAttributeDefinition("PrimaryWorkitems[AssetState!='Closed']");
		}

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public Expression GetExpression(ICalculationContext ctx) {
			// All four terms must hold: CanUpdate, the release below Closed, and no remaining
			// non-Closed epics or primary workitems. The casts throw InvalidCastException if the
			// context returns anything other than a SubqueryExpression for the filtered relations.
			return Predicate.And(
				ctx.GetExpression(_canUpdate),
				Predicate.LessThan(ctx.GetExpression(_assetstate), (Expression)(byte)AssetState.Closed),
				Predicate.NotExists((SubqueryExpression)ctx.GetExpression(_activeEpics)),
				Predicate.NotExists((SubqueryExpression)ctx.GetExpression(_activePrimaryWorkitems))
			);
		}
	}

	public class ReleaseIsReactivateValid : IAttributeCalculation {
		private IAttributeDefinition _assetstate;

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			return Predicate.Equal(ctx.GetExpression(_assetstate), (Expression)(byte)AssetState.Closed);
		}
	}

	public class OkrSessionIsInactivateValid : IAttributeCalculation
	{
		private IAttributeDefinition _assetstate;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
		{
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public Expression GetExpression(ICalculationContext ctx)
		{
			// Uses the overloaded < operator on Expression instead of Predicate.LessThan; the
			// comparison is still state below Closed.
			return ctx.GetExpression(_assetstate) < (Expression)(byte)AssetState.Closed;
		}
	}

	public class OkrSessionIsReactivateValid : IAttributeCalculation
	{
		private IAttributeDefinition _assetstate;

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
		{
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public Expression GetExpression(ICalculationContext ctx)
		{
			return Predicate.Equal(ctx.GetExpression(_assetstate), (Expression)(byte)AssetState.Closed);
		}
	}

	public class OkrObjectiveIsInactivateValid : IAttributeCalculation
	{
		private IAttributeDefinition _assetstate;
		private IAttributeDefinition _canUpdate;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
		{
			_assetstate = assetType.GetAttributeDefinition("AssetState");
			_canUpdate = assetType.GetAttributeDefinition("CanUpdate");
		}

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public Expression GetExpression(ICalculationContext ctx)
		{
			// C# binds < tighter than &, so this reads CanUpdate & (state < Closed), combining
			// update permission with the state test.
			return ctx.GetExpression(_canUpdate) & ctx.GetExpression(_assetstate) < (Expression)(byte)AssetState.Closed;
		}
	}

	public class OkrObjectiveIsReactivateValid : IAttributeCalculation
	{
		private IAttributeDefinition _assetstate;
		private IAttributeDefinition _canUpdate;

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
		{
			_assetstate = assetType.GetAttributeDefinition("AssetState");
			_canUpdate = assetType.GetAttributeDefinition("CanUpdate");
		}

		public Expression GetExpression(ICalculationContext ctx)
		{
			// The equality is built explicitly and joined to CanUpdate with &, so reactivation
			// here also needs CanUpdate, unlike the other reactivate checks.
			return ctx.GetExpression(_canUpdate) & Predicate.Equal(ctx.GetExpression(_assetstate), (Expression)(byte)AssetState.Closed);
		}
	}

	public class ApplicationIsPromoteValid : IAttributeCalculation {
		private IAttributeDefinition _isPublic;

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_isPublic = assetType.GetAttributeDefinition("IsPublic");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			// Matches only a stored IsPublic equal to the boolean literal false; a true value
			// fails the test.
			return Predicate.Equal(ctx.GetExpression(_isPublic), Expression.Literal(false, DbType.Boolean));
		}
	}

	public class ApplicationIsRevoked : IAttributeCalculation {
		private IAttributeDefinition _assetstate;

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			// Revoked means any state at or above Closed, with no exclusions, the complement of
			// the below-Closed condition the revoke checks require.
			return Predicate.GreaterOrEqual(ctx.GetExpression(_assetstate), (Expression)(byte)AssetState.Closed);
		}
	}

	public class GrantIsRevoked : IAttributeCalculation {
		private IAttributeDefinition _assetstate;

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			return Predicate.GreaterOrEqual(ctx.GetExpression(_assetstate), (Expression)(byte)AssetState.Closed);
		}
	}

	public class ApplicationIsRevokeValid : IAttributeCalculation {
		private LiteralExpression _requiredprivileges;
		private IAttributeDefinition _assetstate;
		private IAttributeDefinition _owner;

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			// The ManageSecurity mask is read from the meta model once and kept as an Int64
			// literal so it can be bit-tested against PrivilegesMask.
			_requiredprivileges = Expression.Literal(meta.Privileges("ManageSecurity").Mask, DbType.Int64);
			_assetstate = assetType.GetAttributeDefinition("AssetState");
			_owner = assetType.GetAttributeDefinition("Owner");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			// The subquery starts from the member row whose ID is ctx.Instigator and joins that
			// member's default role through DefaultRoleID.
			SimpleSelectStatement memberPrivileges = new SimpleSelectStatement();
			var memberTable = memberPrivileges.From("Member_Now");
			memberTable.OnFieldEqual("ID", ctx.Instigator);
			var roleTable = memberTable.Join("Role_Now");
			roleTable.OnFieldsEqual("ID", "DefaultRoleID");
			// A row survives only when the role's PrivilegesMask has every bit of the required
			// mask set; with made-up masks, required 4 is met by 6 but not by 2.
			memberPrivileges.Where(Predicate.AllBitsSet(roleTable["PrivilegesMask"], _requiredprivileges));

			// Either ManageSecurity through the default role or being the Owner is enough. Both
			// cases still need the application below Closed, so an application that already counts
			// as revoked never passes.
			return (Predicate.Or(
							Predicate.Exists(memberPrivileges),
							Predicate.Is(ctx.GetExpression(_owner), ctx.Instigator))
				).And(Predicate.LessThan(ctx.GetExpression(_assetstate), (Expression)(byte)AssetState.Closed));
		}
	}

	public class GrantIsRevokeValid : IAttributeCalculation {
		private Expression _requiredprivileges;
		private IAttributeDefinition _id;
		private IAttributeDefinition _assetstate;

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			// Same ManageSecurity mask as ApplicationIsRevokeValid, resolved once per Initialize
			// call.
			_requiredprivileges = Expression.Literal(meta.Privileges("ManageSecurity").Mask, DbType.Int64);
			_id = assetType.GetAttributeDefinition("ID");
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			SimpleSelectStatement memberPrivileges = new SimpleSelectStatement();
			var memberTable = memberPrivileges.From("Member_Now");
			memberTable.OnFieldEqual("ID", ctx.Instigator);
			var roleTable = memberTable.Join("Role_Now");
			roleTable.OnFieldsEqual("ID", "DefaultRoleID");
			memberPrivileges.Where(Predicate.AllBitsSet(roleTable["PrivilegesMask"], _requiredprivileges));

			// The second subquery finds a Grant_Now row whose OwnerID is the instigator.
			SimpleSelectStatement isGrantor = new SimpleSelectStatement();
			var grantTable = isGrantor.From("Grant_Now");
			grantTable.OnFieldEqual("OwnerID", ctx.Instigator);
			// This condition correlates the subquery with the outer grant through its ID, so only
			// ownership of this grant counts.
			grantTable.OnFieldEqual("ID", ctx.GetExpression(_id));

			// Privilege or grant ownership each suffice, and the below-Closed condition applies to
			// both. It mirrors ApplicationIsRevokeValid, but ownership is checked by subquery
			// instead of Predicate.Is on an Owner attribute.
			return (
				Predicate.Or(
					Predicate.Exists(memberPrivileges),
					Predicate.Exists(isGrantor)
				)
			).And(Predicate.LessThan(ctx.GetExpression(_assetstate), (Expression)(byte)AssetState.Closed));
		}
	}
}
