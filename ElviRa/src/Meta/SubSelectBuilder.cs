/*
 * Sets up the main asset join of a subselect. With a moment slice, the asset type is joined at
 * that single slice. Without one, the correlation is joined to AssetAuditWithNext, so each asset
 * is seen at every audit moment, and each moment's begin and end audits come from AuditID and
 * NextAuditID.
 */
using System;
using System.Collections;
using ElviRa.Relational;

namespace ElviRa.Meta
{
    internal class SubSelectBuilder : BaseSubSelectBuilder
    {

        public readonly AttributeDefinition RelationAttribute;

        public SubSelectBuilder(AssetType assettype, AttributeDefinition relationattribute, SimpleSelectStatement statement, RecordKey foreignkey, FromClause correlation, Batch batch, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Func<Expression> getIdentity)
            : base(relationattribute, statement, foreignkey, correlation, batch, map, generate, instigator, momentslice, getIdentity)
        {
            RelationAttribute = relationattribute;
            // The default identity is a lambda, so SelectionMain.Identity is read later, after
            // _selectionMain has been assigned below.
            CreateSelectionMainAssetJoin(assettype, momentslice, getIdentity ?? (() => SelectionMain.Identity));
        }

        private void CreateSelectionMainAssetJoin(AssetType assettype, Expression momentslice, Func<Expression> getIdentity)
        {
            if(momentslice != null)
                CreateSingleSliceSelectionMainAssetJoin(assettype, momentslice, getIdentity);
            else
                CreateHistoricalSelectionMainAssetJoin(assettype, getIdentity);

        }

        private void CreateSingleSliceSelectionMainAssetJoin(AssetType assettype, Expression momentslice, Func<Expression> getIdentity)
        {
            // The single-slice join uses the correlation directly as its anchor and the given
            // slice as its moment.
            _selectionMain = new AssetJoin(assettype, SelectionStatement, Correlation, this, momentslice, getIdentity);
            _selectionMain.PromoteToInner();
            _selectionMain.MainTable.On(Predicate.True());
        }

        private void CreateHistoricalSelectionMainAssetJoin(AssetType assettype, Func<Expression> getIdentity)
        {
            // Moment rows are joined with an always-true condition. The asset's main table is then
            // matched to each moment row's ID and AssetType, and that row's AuditID serves as the
            // moment.
            var moments = Correlation.InnerJoin("AssetAuditWithNext", Generate.Alias("Moment"));
            moments.On(Predicate.True());
            var momentTable = moments["AuditID"];
            _selectionMain = new AssetJoin(assettype, SelectionStatement, moments, this, momentTable, getIdentity) { IsFullHistorical = true };
            _selectionMain.PromoteToInner();
            _selectionMain.BeginAudits = moments["AuditID"];
            // The end audit is supplied as a lambda that returns the moment row's NextAuditID
            // column.
            _selectionMain.EndAuditsValueProvider = () => moments["NextAuditID"];
            _selectionMain.MainTable.OnFieldEqual("ID", moments["ID"]);
            _selectionMain.MainTable.OnFieldEqual("AssetType", moments["AssetType"]);
        }
    }
}
