/*
 * Plans the update of one asset, named by an Oid, as a chain. Each level creates a nested update
 * for its asset type's Base, with the same builder and oid. Rules from the type and from each set
 * attribute's definition chain are collected without duplicates. Render then emits the batch steps
 * in a fixed order. TrackMe and TrackRelated write asset ids into the builder's tracked table.
 */
using System.Collections.Generic;
using System.Linq;
using Relational = ElviRa.Relational;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.Data;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Meta {
	[SuppressMessage("ReSharper", "InconsistentNaming")]
	class AssetUpdate : AssetUpdateBase {
		readonly AssetUpdate _baseupdate; /* NULLABLE */
		readonly Oid _oid;
		public AssetUpdate(
			UpdateBuilder builder, 
			AssetType assettype, 
			Oid oid, 
			IDictionary map
		)
			: this(null, builder, assettype, oid, map) {
		}
		AssetUpdate(
			AssetUpdate main,
			UpdateBuilder builder, 
			AssetType assettype, 
			Oid oid, 
			IDictionary map
		)
			: base(main, builder, assettype, map) {
			_oid = oid;
			if(assettype.Base != null) {
				// Through main ?? this, the outermost update is passed as main to every base
				// level.
				_baseupdate = new AssetUpdate(main ?? this, builder, assettype.Base, oid, _map);
			}
			_rules.AddRangeUniquely(assettype.UpdateRules);
		}

		protected override void RegisterRules(AttributeDefinition attribdef) {
			// Walks the definition and each of its Base definitions, so inherited rules are
			// registered too.
			for(var def=attribdef;def != null;def=def.Base) {
				_rules.AddRangeUniquely(def.UpdateRules);
			}
		}

		protected override void RegisterEventRules(AttributeDefinition attribdef) {
			for(var def=attribdef;def != null;def=def.Base) {
				// Only rules that are also IMetaEventDefinition are added here.
				_rules.AddRangeUniquely(def.UpdateRules.Where(rule => rule is IMetaEventDefinition));
			}
		}

		protected override void SetValue(AttributeDefinition attribdef, object value) {
			attribdef.QueueUpdate(this, value);
			RegisterRules(attribdef);
		}

		protected override AssetUpdateBase BaseUpdate => _baseupdate;
		public override Relational.Target Tracked(bool trackMySide, bool trackRelatedSide) {
			// The flag only ever turns on: once any caller tracks both sides, TrackRelated writes
			// to the second column pair for the rest of the builder's use.
			_builder.IsTwoTracked = _builder.IsTwoTracked || (trackMySide && trackRelatedSide);
			// With neither side tracked there is no output target, so null is returned.
			return !trackMySide && !trackRelatedSide 
				? null 
				: _builder.Tracked;
		}
		public override Relational.Expression ID => Relational.Expression.Literal(_oid.Key, DbType.Int32);
		public override Oid AssetOid => new(_assettype, (int)_oid.Key, (int)Audit.Value);
		public override void Render() {
			DebugAsset();
			ProcessRules();
			// Old values are read before the new ones are assigned, and checks are rendered before
			// the record update.
			RenderGetOldValues(Batch);
			RenderNewValueAssignments(Batch);
			RenderPrevalidations(Batch);
			RenderSecurityChecks(Batch);
			RenderUpdateRecord(Batch);
			RenderMultiMultiUpdates(Batch);
			RenderTrackAuditStrings(Batch);
			RenderPreCascadingChanges(Batch);
			RenderCascadingChanges(Batch);
			RenderPostvalidations(Batch);
		}

		public override void TrackMe(Relational.OutputClause output, Relational.Expression id, AssetType assetType) {
			var nullName = Relational.Expression.Null();
			// A type without subtypes writes its token directly. Otherwise a null type is written,
			// and TrackUnknownAssetTypeOne is called for that type.
			if(!assetType.HasTypes) {
				nullName = assetType.TokenExpression;
			} else {
				TrackUnknownAssetTypeOne(assetType);
			}
			AssetMaintainHistory.OutputIntoOne(output, id, nullName);
		}

		public override void TrackRelated(Relational.OutputClause output, Relational.Expression id, AssetType assetType) {
			Relational.Expression nullName = Relational.Expression.Null();
			if(!assetType.HasTypes) {
				nullName = assetType.TokenExpression;
			} else if(_builder.IsTwoTracked) {
				TrackUnknownAssetTypeTwo(assetType);
			} else {
				TrackUnknownAssetTypeOne(assetType);
			}
			// In two-sided tracking the related asset fills ID2/AssetType2; otherwise it shares
			// ID1/AssetType1 with TrackMe.
			if(_builder.IsTwoTracked) {
				AssetMaintainHistory.OutputIntoTwo(output, id, nullName);
			} else {
				AssetMaintainHistory.OutputIntoOne(output, id, nullName);
			}
		}

		protected void DebugAsset() {
			// Labels the batch with the oid being updated.
			Batch.Comment("Update " + _oid?.ToString());
		}
	}
}
