/*
 * When a workitem leaves the Deleted state, this rule restores each current descendant's
 * AssetState to the value it had just before the workitem was deleted. It reads that value from
 * the BaseAsset history rows.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class WorkitemUndeleteDescendants : RuleBase, IBusinessRule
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

            // Parent is the workitem's own history row that this change closes, meaning its
            // deleted version, whose AuditEnd is the current audit.
            JoinClause parent = statement.UpdateTable.Join("BaseAsset", ctx.Generate.Alias("Parent"));
            parent.OnFieldEqual("ID", ctx.ID);
            parent.OnFieldEqual("AuditEnd", ctx.Audit); // ~ since
            // Prior is each descendant's version that ended when the parent's deleted version
            // began. Example: deleted at audit 50 and undeleted at 80, so the parent row spans 50
            // to 80 and prior is the descendant's row ending at 50, which holds its pre-deletion
            // state.
            JoinClause prior = statement.UpdateTable.Join("BaseAsset", ctx.Generate.Alias("Prior"));
            prior.OnFieldsEqual("ID", "ID");
            prior.OnFieldEqual("AuditEnd", parent["AuditBegin"]); // preceding parent

            // AuditBegin is set explicitly to the current audit for the restored versions.
            statement.Update("AuditBegin", ctx.Audit); 
            statement.Update("AssetState", prior["AssetState"]); 

            JoinClause children = statement.UpdateTable.Join("WorkitemParentHierarchy", ctx.Generate.Alias("L"));
            children.OnFieldsEqual("DescendantID", "ID");
            children.OnFieldEqual("AncestorID", ctx.ID);
            // As in the delete rule, Distance above zero skips the workitem itself, and a null
            // AuditEnd keeps only current hierarchy links.
            children.On(Predicate.GreaterThan(children["Distance"], Expression.Zero()));
            children.OnFieldIsNull("AuditEnd");
            // optimization: undelete only those that are currently deleted
            statement.Where(statement["AssetState"].NotEqualTo(prior["AssetState"]) );
            Predicate orig = ctx.Original(State).EqualTo(Deleted);
            Predicate final = ctx.Final(State).NotEqualTo(Deleted);
            // The update runs only when this change moves the workitem from Deleted to another
            // state.
            ctx.AddCascadingChange(new IfStatement(orig & final, statement));
        }
    }
}
