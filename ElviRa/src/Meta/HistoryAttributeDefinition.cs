using System;
using System.Collections;
using System.Runtime.CompilerServices;

using ElviRa.Relational;

namespace ElviRa.Meta
{
    /// <summary>
    /// The History Attribute is a multiplicity attribute that brings in the history table of any
    /// asset when the fromclause is within the context of an assets table.  For example, join 
    /// table foo from assets to asset column ID to foo column AssetID would return foo.AssetID MULTIPLE TIMES
    /// - once for each version of the given asset.  History expresses this concept through the attribute
    /// definition setup, however one may also writeout the join.  Notable assets that specify history as
    /// a related asset includes MetaEventChange through the MetaEvent link or to find all versions of an
    /// asset within it the context of another asset - e.g. find versions of stories within the context
    /// of a scope.
    /// </summary>
	internal class HistoryAttributeDefinition : MultiRelationDefinition
	{
		/// <summary>
		/// The related type is the asset type itself, linked by ID, so each version of an asset
		/// relates back to the same asset.
		/// </summary>
		public HistoryAttributeDefinition(AssetType assettype) : base("History", assettype, assettype, "Now", null, null, null, null, "ID", false) {}

		public HistoryAttributeDefinition(HistoryAttributeDefinition original, string newname) : base(original, newname) {}
		public HistoryAttributeDefinition(AssetType assettype, HistoryAttributeDefinition basedef) : base(assettype, basedef) 
		{
			// Since History Definitions are defined on AssetType in the DBDM directory, we must override the RelatedAsset to point
			// at the overriden type so that FiliationAttributeDefinitions in inherited asset definitions will refer to the type, 
			// not the FiliationType.
			OverrideRelatedAsset(assettype);
		}

		public HistoryAttributeDefinition(HistoryAttributeDefinition originaldef, AssetType downcasttype) : base(originaldef, downcasttype) {}

		/// <summary>
		/// A null slice means history ignores the outer moment and returns every version.
		/// </summary>
		public override Expression EffectiveMomentSlice(Expression momentslice)
		{
			return null;
		}
		[AncestorOverride]
		protected override void CreateSubquery(Expression id, IDictionary map, AliasGenerator generate, Expression instigator, ref Expression momentslice, Expression assetIdentity, out SimpleSelectStatement subselect, out FromClauseWrapper subtable)
		{
			subselect = new SimpleSelectStatement();
			// Each row of the moment table is one version of the asset; the related table is
			// joined at that row's AuditID moment.
			FromClause subtable0 = subselect.From("AssetAuditWithNext", generate.Alias("Moments"));
			subtable0.OnFieldEqual("ID", id);
			SaveMomentTable(subtable0, map, subselect);
			// The moment slice is replaced by the version's audit ID, so the joined data reflects
			// each version rather than the caller's moment.
			momentslice = subtable0["AuditID"];
			FromClause.Field id0 = subtable0["ID"];
			subtable = (FromClauseWrapper) JoinRelated(subselect, subtable0, map, generate, instigator, momentslice, id0);
		}

		[AncestorOverride]
		public override bool CreateSubquery(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity, out SimpleSelectStatement subselect, out FromClauseWrapper subtable, out Expression correlationKey)
		{
			// Returning false means history offers no correlated subquery of this form.
			subselect = null;
			subtable = null;
			correlationKey = null;
			return false;
		}

		[AncestorOverride]
		public override Expression CreateGroupedSubquery(IDictionary map, AliasGenerator generate, Expression instigator, ref Expression momentslice, out SimpleSelectStatement subselect, out FromClauseWrapper subtable)
		{
			subselect = new SimpleSelectStatement();
			FromClause subtable0 = subselect.From("AssetAuditWithNext", generate.Alias("Moments"));
			SaveMomentTable(subtable0, map, subselect);
			momentslice = subtable0["AuditID"];
			FromClause.Field id0 = subtable0["ID"];
			subtable = (FromClauseWrapper) JoinRelated(subselect, subtable0, map, generate, instigator, momentslice, id0);
			// Grouped by asset ID, so each asset yields one group over all its versions.
			subselect.GroupBy(id0);
			return id0;
		}
	}
}
