/*
 * Turns an asset's stored AssetState attribute into relational expressions for calculated
 * attributes. Each class looks up the attribute definitions it needs on the asset type in
 * Initialize and keeps them in fields. Initialize must therefore run before GetExpression, which
 * reads those fields through the calculation context. State-typed results pass AssetState through
 * or remap it. Relation-typed results are predicates that place the state in the AssetState
 * numeric order, mostly treating states at or above Closed as inactive and removing single values
 * with NotEqual terms.
 */
using System.Data;
using ElviRa.Meta;
using ElviRa.Relational;
using System;

namespace ElviRa.Domain.Calculations {
	public class FakeAssetState : IAttributeCalculation {
		private IAttributeDefinition _assetstate;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public AttributeType ResultType { get { return AttributeType.State; } }

		/// <summary>
		/// Returns the stored AssetState unchanged, so this calculation is a State-typed alias of
		/// that attribute.
		/// </summary>
		public Expression GetExpression(ICalculationContext ctx) {
			return ctx.GetExpression(_assetstate);
		}
	}

	public class EffectiveAssetState : IAttributeCalculation {
		private IAttributeDefinition _assetstate, _rollupstate;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
			// The path is the initializer followed by "#.RollupState", so the initializer must
			// name something reachable from this asset type; an initializer of "Parent" would look
			// up "Parent#.RollupState".
			_rollupstate = assetType.GetAttributeDefinition(initializer + "#.RollupState");
		}

		/// <summary>
		/// Built once per instance by casting the enum value to byte, so each GetExpression call
		/// reuses the same literal expressions.
		/// </summary>
		private readonly Expression _future = (Expression)(byte)AssetState.Future;
		private readonly Expression _active = (Expression)(byte)AssetState.Active;

		public AttributeType ResultType { get { return AttributeType.State; } }

		public Expression GetExpression(ICalculationContext ctx) {
			// When this global switch is on, the rollup is never consulted and the result is the
			// raw AssetState, the same expression FakeAssetState returns.
			if(Configuration.SuppressEffectiveStateCalculation) {
				return ctx.GetExpression(_assetstate);
			}

			Expression state = ctx.GetExpression(_assetstate);
			Expression rollup = ctx.GetExpression(_rollupstate);
			// A case whose default is the state itself: only Active is remapped, to its rollup.
			CaseExpression result = Expression.Case(state);
			// For an Active asset the result is its rollup state, or Future when the rollup is
			// null: Active with a null rollup yields Future, while a Closed asset stays Closed.
			result.Add(state.EqualTo(_active), rollup.IfNullThen(_future));
			return result;
		}
	}

	public class AssetIsDeleted : IAttributeCalculation {
		private IAttributeDefinition _assetstate;

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			// Compares against a byte literal, so the stored state is matched by its numeric
			// AssetState value.
			return Predicate.Equal(ctx.GetExpression(_assetstate), (Expression)(byte)AssetState.Deleted);
		}
	}

	public class AssetIsNotDeleted : IAttributeCalculation {
		private IAttributeDefinition _assetstate;

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			// For a non-null state, exactly one of this predicate and AssetIsDeleted's holds.
			return Predicate.NotEqual(ctx.GetExpression(_assetstate), (Expression)(byte)AssetState.Deleted);
		}
	}

	public class EnvironmentIsInactive : IAttributeCalculation {
		private IAttributeDefinition _assetstate;
		private readonly Expression _closed = (Expression)(byte)AssetState.Closed;

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			Expression state = ctx.GetExpression(_assetstate);
			// Admits every state whose numeric value is at or above Closed, with no exclusions,
			// unlike AssetIsInactive.
			return Predicate.GreaterOrEqual(state, _closed);
		}
	}

	public class AssetIsInactive : IAttributeCalculation {
		private IAttributeDefinition _assetstate;
		private readonly Expression _closed = (Expression)(byte)AssetState.Closed;

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			Expression state = ctx.GetExpression(_assetstate);
			// Template and Undefined are removed from whatever the range test admits, so neither
			// counts as inactive here.
			return Predicate.And(
				Predicate.GreaterOrEqual(state, _closed),
				Predicate.NotEqual(state, (Expression)(byte)AssetState.Template),
				Predicate.NotEqual(state, (Expression)(byte)AssetState.Undefined)
				);
		}
	}

	public class TimeboxFakeAssetState : IAttributeCalculation {
		private IAttributeDefinition _statecode;
		private IAttributeDefinition _assetstate;

		public AttributeType ResultType { get { return AttributeType.State; } }

		public Expression GetExpression(ICalculationContext ctx) {
			// Unlike the Case(state) in EffectiveAssetState, no operand is given, so each arm
			// carries its own full predicate; arms are tried in the order they are added.
			CaseExpression result = Expression.Case(null);
			// The Deleted check is added first, so a deleted asset reports Deleted whatever its
			// state code says.
			result.Add(
				Predicate.Equal(ctx.GetExpression(_assetstate), (Expression)(byte)AssetState.Deleted),
				(Expression)(byte)AssetState.Deleted
			);
			// State.Code is compared as fixed-length ANSI text, and a code other than the three
			// listed matches none of the arms.
			Expression state = ctx.GetExpression(_statecode);
			result.Add(
				Predicate.Equal(state, Expression.Literal("FUTR", DbType.AnsiStringFixedLength)),
				(Expression)(byte)AssetState.Future
			);
			result.Add(
				Predicate.Equal(state, Expression.Literal("ACTV", DbType.AnsiStringFixedLength)),
				(Expression)(byte)AssetState.Active
			);
			result.Add(
				Predicate.Equal(state, Expression.Literal("CLSD", DbType.AnsiStringFixedLength)),
				(Expression)(byte)AssetState.Closed
			);
			return result;
		}

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			// State.Code follows the State relation to its code, while AssetState is still needed
			// for the deleted arm.
			_statecode = assetType.GetAttributeDefinition("State.Code");
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}
	}

	public class AssetIsDead : IAttributeCalculation {

		private readonly Expression _dead = (Expression)(byte)AssetState.Dead;
		private IAttributeDefinition _assetstate;

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			var state = ctx.GetExpression(_assetstate);
			// Same shape as AssetIsInactive but with Dead as the lower bound.
			return Predicate.And(
				Predicate.GreaterOrEqual(state, _dead),
				Predicate.NotEqual(state, (Expression)(byte)AssetState.Template),
				Predicate.NotEqual(state, (Expression)(byte)AssetState.Undefined)
			);
		}
	}

	public class AssetIsClosed : IAttributeCalculation {
		private readonly Expression _closed = (Expression)(byte)AssetState.Closed;
		private readonly Expression _dead = (Expression)(byte)AssetState.Dead;
		private IAttributeDefinition _assetstate;

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			Expression state = ctx.GetExpression(_assetstate);
			// Half-open range Closed <= state < Dead, so Dead and every state above it fail.
			return Predicate.And(
				Predicate.GreaterOrEqual(state, _closed),
				Predicate.LessThan(state, _dead)
			);
		}
	}

	public class AssetIsNotClosed : IAttributeCalculation {
		private readonly Expression _closed = (Expression)(byte)AssetState.Closed;
		private IAttributeDefinition _assetstate;

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public Expression GetExpression(ICalculationContext ctx) {
			Expression state = ctx.GetExpression(_assetstate);
			// Only states below Closed pass, the lower bound that AssetIsClosed starts from.
			return Predicate.LessThan(state, _closed);
		}
	}

	public class MemberIsInactive : IAttributeCalculation {
		private IAttributeDefinition _assetstate;

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			Expression state = ctx.GetExpression(_assetstate);
			// Unlike AssetIsInactive, Template still counts as inactive here; only Undefined is
			// removed from the range.
			return Predicate.And(
				Predicate.GreaterOrEqual(state, (Expression)(byte)AssetState.Closed),
				Predicate.NotEqual(state, (Expression)(byte)AssetState.Undefined)
			);
		}
	}

	public class ListIsInactive : IAttributeCalculation {
		private IAttributeDefinition _assetstate;

		public AttributeType ResultType { get { return AttributeType.Relation; } }

		public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
			_assetstate = assetType.GetAttributeDefinition("AssetState");
		}

		public Expression GetExpression(ICalculationContext ctx) {
			// Plain range test with no exclusions, the same predicate EnvironmentIsInactive
			// builds.
			return Predicate.GreaterOrEqual(ctx.GetExpression(_assetstate), (Expression)(byte)AssetState.Closed);
		}
	}
}
