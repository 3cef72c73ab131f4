/*
 * Pushes an asset's final security scope onto related assets. It updates SecurityScopeID in
 * BaseAsset_Now for every row of a destination table that points back at the changed asset. The
 * base class holds the update logic and reads three protected fields that subclasses fill in
 * InternalInitialize: the source scope attribute, the destination table, and the relation column
 * on that table. The two subclasses wire this up for workitem children through ParentID and for
 * regression suites through RegressionPlanID.
 */
using System.Diagnostics.CodeAnalysis;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    /// <summary>Workitem fanout SecurityScopeChanged Event</summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "False positive, RuleBase not disposable here.")]
    public class WorkitemPropagateSecurityScopeToChildren : PropagateSecurityScopeToRelatedAssets
    {
        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            SourceScope = meta.GetAttributeDefinition("Workitem.Scope");
            DestinationAssetTypeTableName = "Workitem_Now";
            DestinationRelationFieldName = "ParentID";
        }
    }

    /// <summary>Regression Plan fanout SecurityScopeChanged Event</summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "False positive, RuleBase not disposable here.")]
    public class RegressionPlanPropagateSecurityScopeToSuites : PropagateSecurityScopeToRelatedAssets
    {
        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            SourceScope = meta.GetAttributeDefinition("RegressionPlan.Scope");
            DestinationAssetTypeTableName = "RegressionSuite_Now";
            DestinationRelationFieldName = "RegressionPlanID";
        }
    }

    /// <summary>Propagates Security Scope down to related assets' security scope</summary>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "False positive, RuleBase not disposable here.")]
    public class PropagateSecurityScopeToRelatedAssets : RuleBase, IBusinessRule
    {
        /// <summary>
        /// The base class never sets these fields, so Process depends on a subclass having assigned
        /// all three first.
        /// </summary>
        protected IAttributeDefinition SourceScope;
        protected string DestinationAssetTypeTableName;
        protected string DestinationRelationFieldName;

        public void Process(IBusinessRuleContext ctx)
        {
            // Updates BaseAsset_Now through a join to the destination table under a generated
            // alias. The join matches the relation column to this asset's ID and then keeps
            // BaseAsset rows with the same ID, stamping AuditBegin with the current audit.
            UpdateStatement update = ctx.UpdateStatementWithHistoryTracking("BaseAsset_Now");
            FromClause workitem = update.From(DestinationAssetTypeTableName, ctx.Generate.Alias("Destination"));
            workitem.OnFieldEqual(DestinationRelationFieldName, ctx.ID);
            update.WhereFieldEqual("ID", workitem["ID"]);
            update.Update("AuditBegin", ctx.Audit);
            update.Update("SecurityScopeID", ctx.Final(SourceScope));
            ctx.AddCascadingChange(update);
        }
    }
}
