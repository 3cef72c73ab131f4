/*
 * When a workitem's final state is Deleted, this rule cascades Deleted to every current descendant
 * in the parent hierarchy. History is tracked, and AuditBegin is stamped with the current audit.
 */
using System;

using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class WorkitemDeleteDescendants : RuleBase, IBusinessRule
    {
        private const byte Deleted = (byte)AssetState.Deleted;
        private IAttributeDefinition State;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            State = meta.GetAttributeDefinition("Workitem.AssetState");
        }

        public void Process(IBusinessRuleContext ctx)
        {
            UpdateStatement statement = ctx.UpdateStatementWithHistoryTracking("BaseAsset_Now");
            // Descendants get the same audit as the workitem. The undelete rule finds their
            // pre-deletion versions by matching against that audit.
            statement.Update("AuditBegin", ctx.Audit);
            statement.Update("AssetState", Deleted); 
            // Only rows with a state below Deleted are changed, so descendants already Deleted or
            // beyond keep their state and history.
            statement.Where(Predicate.LessThan(statement["AssetState"], Deleted));

            JoinClause children = statement.UpdateTable.Join("WorkitemParentHierarchy", ctx.Generate.Alias("L"));
            children.OnFieldsEqual("DescendantID", "ID");
            children.OnFieldEqual("AncestorID", ctx.ID);
            // A Distance of zero would be the workitem itself, so only true descendants at any
            // depth are matched.
            children.On(Predicate.GreaterThan(children["Distance"], Expression.Zero()));
            // Only current hierarchy links count, so items that were moved away from this parent
            // earlier are not deleted.
            children.OnFieldIsNull("AuditEnd");
            ctx.Batch.Comment("Deleted");
            ctx.AddCascadingChange(new IfStatement(Predicate.Equal(ctx.Final(State), Deleted), statement));
        }
    }
}
