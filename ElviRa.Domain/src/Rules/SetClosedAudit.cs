/*
 * Derives the ClosedAuditID a BaseAsset should hold after a change, unless the change already sets
 * one. A CASE over the original and final AssetState yields the current audit when the asset
 * becomes Closed and null when it leaves Closed. The CASE result is assigned to a batch variable,
 * and that variable becomes the field's new value.
 */
using System.Data;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class SetClosedAudit : RuleBase, IAssignmentRule
    {
        private readonly Expression _assetStateClosed = (byte) AssetState.Closed;

        private IAttributeDefinition _assetStateDef;
        private IAssetType _baseAssetType;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _assetStateDef = meta.GetAttributeDefinition("BaseAsset.AssetState");
            _baseAssetType = meta.GetAssetType("BaseAsset");
        }

        public void Process(IAssignmentRuleContext ctx)
        {
            FieldUpdate closedAudit = ctx.GetFieldUpdate(_baseAssetType, "ClosedAuditID");
            // An explicit ClosedAuditID in the same change takes precedence over the derived one.
            if (closedAudit.HasNewValue)
            {
                return;
            }

            SimpleSelectStatement select = new SimpleSelectStatement();
            FromClause table = ctx.EnlistAssetTable(_baseAssetType, select, null);
            table.OnFieldEqual("ID", ctx.ID);

            select.Select(table["ClosedAuditID"]);
            // The CASE is built around the asset's stored ClosedAuditID, read by ID from the
            // enlisted table.
            CaseExpression closedAuditIfChanged = Expression.Case(Expression.Subquery(select));
            Expression original = ctx.Original(_assetStateDef);
            Expression final = ctx.Final(_assetStateDef);

            closedAuditIfChanged.Add(
                final.EqualTo(_assetStateClosed).And(
                    original.IsNull().Or(
                        original.IsLessThan(_assetStateClosed))),
                ctx.Audit);
            // Reopening means moving from Closed to any lower state, and it clears ClosedAuditID.
            closedAuditIfChanged.Add(final.IsLessThan(_assetStateClosed).And(original.Is(_assetStateClosed)), Expression.Null());


            Variable newClosedAudit = ctx.Batch.Variable(ctx.Generate.Alias("new_ClosedAuditID"), DbType.Int32);
            SimpleSelectStatement assign = new SimpleSelectStatement();
            assign.Assign(newClosedAudit, closedAuditIfChanged);

            ctx.AddNewValueAssignment(assign);

            // The field now refers to the variable, so the assignment batch registered just above
            // must run before the variable is read.
            closedAudit.NewValue = newClosedAudit;
        }
    }
}
