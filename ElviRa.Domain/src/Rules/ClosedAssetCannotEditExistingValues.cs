/*
 * Forbids changes to attributes that already had a value on an asset that was closed and remains
 * closed; subclasses choose which asset-state attribute is watched. Process skips the state
 * attribute, builds for each other changed attribute a test that its original value existed, and
 * may weaken that test with an exception filter read from the JSON initializer. It ORs the tests
 * together and queues one prevalidation. The initializer maps attribute tokens to filter strings,
 * and a change to a mapped attribute is allowed when the asset matches that filter.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Relational;
using ElviRa.Utility;

namespace ElviRa.Domain.Rules
{
	public abstract class ClosedAssetCannotEditExistingValues : RuleBase
	{
		IDictionary _exceptions;
		private IAttributeDefinition _assetState;

		protected override void InternalInitialize(IMetaModel meta, string initializer)
		{
			if (!string.IsNullOrEmpty(initializer))
				_exceptions = Json.Default.Parse(initializer) as IDictionary;

			_assetState = GetAssetStateAttributeDefinition(meta);
		}

		protected abstract IAttributeDefinition GetAssetStateAttributeDefinition(IMetaModel meta);

		public void Process(IBusinessRuleContext ctx)
		{
			// Attributes are compared through their Base when they have one, so a change reaching
			// the state attribute through a derived definition is still left out.
			var changedDefs = ctx.ChangedAttributes.Where(entry => (entry.Base ?? entry) != _assetState);

			var changePreds = AnyAttemptedModifications(ctx, changedDefs);

			// If nothing besides the state changed, no check is added.
			if (changePreds.Terms.Count <= 0) return;

			ctx.AddPrevalidation(ConditionalThrow(ctx.WasClosedAndRemainsClosed(_assetState).And(changePreds)));
		}

		private LogicPredicate AnyAttemptedModifications(IBusinessRuleContext ctx,
			IEnumerable<IAttributeDefinition> changes)
		{
			var changePreds = Predicate.Or();

			foreach (var change in changes)
			{
				Predicate changePred = BuildDetectChanges(change, ctx);

				string exceptionFilter = GetExceptionFilter(change);
				if (!string.IsNullOrEmpty(exceptionFilter))
					changePred = ApplyException(ctx, changePred, exceptionFilter);

				changePreds.Terms.Add(changePred);
			}
			return changePreds;
		}

		private string GetExceptionFilter(IAttributeDefinition changedDef)
		{
			if (_exceptions == null) return null;

			// The loop climbs to the same-named attribute on each base asset type, so a filter
			// keyed on a base type's token also covers subtypes; a non-string entry is ignored.
			while (changedDef != null)
			{
				var filter = _exceptions[changedDef.Token] as string;
				if (filter != null) return filter;

				changedDef = changedDef.AssetType.Base?[changedDef.Name] as IAttributeDefinition;
			}
			return null;
		}

		private static Predicate ApplyException(IBusinessRuleContext ctx, Predicate changePredicate,
			string exceptionFilter)
		{
			var subselect = new SimpleSelectStatement();

			var tableRef = ctx.EnlistAssetTable(ctx.MainAssetType, subselect, null);
			tableRef.OnFieldEqual("ID", ctx.ID);

			subselect.Where(ctx.BuildPredicate(exceptionFilter, subselect, tableRef));

			// The change then counts only when no row of this asset satisfies the filter.
			return Predicate.And(changePredicate, Predicate.NotExists(subselect));
		}

		private static Predicate BuildDetectChanges(IAttributeDefinition def, IBusinessRuleContext ctx)
		{
			var expr = ctx.Original(def);
			// A multivalue attribute counts as already set when any original item exists; a single
			// value counts when it is not null.
			return def.IsMultivalue ? Predicate.Exists((SubqueryExpression)expr) : Predicate.IsNotNull(expr);
		}
	}

	public class ClosedBaseAssetCannotEditExistingValues : ClosedAssetCannotEditExistingValues
	{
		protected override IAttributeDefinition GetAssetStateAttributeDefinition(IMetaModel meta)
		{
			return meta.GetAttributeDefinition("BaseAsset.AssetState");
		}
	}
}
