/*
 * When a child workitem's status changes, this rule queues a cascading update that moves its
 * parent primary workitem to a configured target status, but only when that raises the parent's
 * status order. Target statuses per asset type come from the team's process if the asset's team
 * has one, and otherwise from system configuration. They are unioned into a derived table X of
 * (AssetType, StatusID, Order). The update reaches X through the status list allowed for the
 * child's team or for its scope's scheme. It runs only when the child's status goes from null to
 * set and no sibling Task or Test already has a status.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using ElviRa.Meta;
using ElviRa.Relational;
using ElviRa.Domain.Operations;

namespace ElviRa.Domain.Rules
{

    public class TransitionPrimaryWorkitemStatusWhenChildStatusChanges : RuleBase, IAssignmentRule
    {
        public void Process(IAssignmentRuleContext ctx)
        {
            // ID is taken only when the context holds a literal value; otherwise it stays null and
            // the rule stops at the next check.
            object id = (ctx.ID as LiteralExpression)?.Value;
            
            if (id == null)
            {
                return; // creates no longer needs to set primary\parent\child statuses.
            }
            // The Oid lets the team helper look up the team process and the team-specific statuses
            // for this particular asset.
            var assetOid = new Oid(ctx.MainAssetType, new DB.Int(id).ToInt32());

            // If the asset is team-bound, need to get the TEAM-bound status, if any
            SystemConfigStatusTransitionHelper scTransitionHelper = ServiceLocator.Locator.Resolve<SystemConfigStatusTransitionHelper>();
            TeamStatusTransitionHelper transitionHelper = ServiceLocator.Locator.Resolve<TeamStatusTransitionHelper>();
            // This flag picks the source of the target statuses here and also the join path below,
            // so both always follow the same branch.
            var teamHasProcess = transitionHelper.AssetTeamHasProcess( assetOid );
            var selectStatement = teamHasProcess ?
                UnionTeamSelectStatements( transitionHelper, assetOid ) :
                UnionSelectStatements( scTransitionHelper );
            // The union is null when none of the three asset types has a target status configured,
            // and then no update is queued.
            if( selectStatement == null )
                return;


            // This reads the parent's status order as it stands after the change. It is null when
            // the parent has no status.
            Expression parentorder = ctx.Final(ctx.MainAssetType.GetAttributeDefinition("Parent:PrimaryWorkitem.Status.Order"));

            UpdateStatement statement = ctx.UpdateStatementWithHistoryTracking("PrimaryWorkitem_Now");

            // Joining each child row whose ParentID equals the updated row's ID links the parent
            // to the child being changed.
            JoinClause child = statement.UpdateTable.Join("Workitem_Now", "W");
            child.OnFieldsEqual("ParentID", "ID");

            JoinClause status;
            JoinClause select;
            // Team branch: only status list entries that belong to the child's team and have the
            // primary workitem status asset type are allowed.
            if (teamHasProcess)
            {
                JoinClause team = child.InnerJoin("Team_Now", "T");
                team.OnFieldEqual("ID", child["TeamID"]);
                status = team.InnerJoin("List_Now", "L");
                status.OnFieldEqual("TeamID", team["ID"]);
                status.On(Predicate.Equal(status["AssetType"], Expression.Literal(scTransitionHelper.PrimaryWorkitemStatusAssetType, DbType.String)));
                // X is matched on the parent's AssetType, so a Story parent takes the Story target
                // row. That row's StatusID must also be one of the allowed list entries, otherwise
                // the row drops out.
                select = statement.UpdateTable.Join(selectStatement, "X");
                select.OnFieldsEqual("AssetType", "AssetType");
                select.OnFieldEqual("StatusID", status["ID"]);
                statement.Update("StatusID", select["StatusID"]);
                statement.Update("AuditBegin", ctx.Audit); // workaround for now. history tracking doesn't set AuditBegin to what you'd think in batch.  Not worth hacking at this time. been hacking around it since v1.
            }
            else
            {
                // Scope branch: allowed statuses are the list entries currently selected in the
                // scheme of the child's scope. Filtering on AuditEnd being null excludes
                // selections that have since been replaced.
                JoinClause scope = child.InnerJoin("Scope_Now", "S");
                scope.OnFieldEqual("ID", child["ScopeID"]);
                JoinClause scheme = scope.InnerJoin("Scheme_Now", "SC");
                scheme.OnFieldEqual("ID", scope["SchemeID"]);
                JoinClause schemevalues = scheme.InnerJoin("SchemeSelectedValues", "SCSV");
                schemevalues.OnFieldEqual("SchemeID", scheme["ID"]);
                schemevalues.OnFieldIsNull("AuditEnd");
                status = schemevalues.InnerJoin("List_Now", "L");
                status.OnFieldEqual("ID", schemevalues["ListID"]);
                status.On(Predicate.Equal(status["AssetType"], Expression.Literal(scTransitionHelper.PrimaryWorkitemStatusAssetType, DbType.String)));
                select = statement.UpdateTable.Join(selectStatement, "X");
                select.OnFieldsEqual("AssetType", "AssetType");
                select.OnFieldEqual("StatusID", status["ID"]);
                statement.Update("StatusID", select["StatusID"]);
                statement.Update("AuditBegin", ctx.Audit); // workaround for now. history tracking doesn't set AuditBegin to what you'd think in batch.  Not worth hacking at this time. been hacking around it since v1.
            }
            statement.Where(Predicate.Equal(child["ID"], ctx.ID)); // only those PrimaryWorkitems whose children are being updated
            statement.Where(Predicate.Equal(child["ParentID"], statement["ID"])); // only PrimaryWorkitems
            // Example: if the parent's order is 20 and the target's Order is 30, the parent
            // updates. If the target's Order is 10, it is skipped. If the parent has no status, it
            // always qualifies.
            statement.Where(Predicate.Or(
                Predicate.IsNull(parentorder),
                Predicate.LessThan(parentorder, select["Order"]))); // only those PrimaryWorkitems whose statuses are being transitioned up
            // Target statuses whose list entry has a state of Dead or above are never applied.
            statement.Where(Predicate.LessThan(status["AssetState"], (Expression)(byte)AssetState.Dead));

            // The update fires only on the first status assignment of the changed item, for
            // example from null to In Progress, and only if no sibling Task or Test already has a
            // status.
            Predicate primaryOk =
                ctx.Original(ctx.MainAssetType.GetAttributeDefinition("Status")).IsNull()
                    .And(ctx.Final(ctx.MainAssetType.GetAttributeDefinition("Status")).IsNotNull())
                    .And(Predicate.NotExists(GetAnySiblingWorkitemStatusNotNullStatment(ctx.ID)));

            // Every filter above is in the SQL itself. The IfStatement adds the change-level
            // condition, so nothing runs unless primaryOk holds.
            ctx.AddCascadingChange(new IfStatement(primaryOk, statement));
        }

        /// <summary>
        /// Starts from null and appends one single-row query for each of Story, Defect and TestSet
        /// whose system-configured status is not Oid.Null. The result stays null when all three are
        /// unset.
        /// </summary>
        private SimpleSelectStatement UnionSelectStatements(SystemConfigStatusTransitionHelper transitionStatuses)
        {
            SimpleSelectStatement selectStatement = null;
            if (transitionStatuses.StoryStatus != Oid.Null)
            {
                selectStatement = selectStatement.AppendUnion(
                    GetStatusOrderSelectStatement("Story", transitionStatuses.StoryStatus));
            }
            if (transitionStatuses.DefectStatus != Oid.Null)
            {
                selectStatement = selectStatement.AppendUnion(
                    GetStatusOrderSelectStatement("Defect", transitionStatuses.DefectStatus));
            }
            if (transitionStatuses.TestSetStatus != Oid.Null)
            {
                selectStatement = selectStatement.AppendUnion(
                    GetStatusOrderSelectStatement("TestSet", transitionStatuses.TestSetStatus));
            }
            return selectStatement;
        }

        /// <summary>
        /// Same union as UnionSelectStatements, but each status is resolved for the given asset
        /// through its team's process.
        /// </summary>
        private SimpleSelectStatement UnionTeamSelectStatements( TeamStatusTransitionHelper transitionStatuses, Oid assetOid )
        {
            SimpleSelectStatement selectStatement = null;
            var storyStatus = transitionStatuses.StoryStatus( assetOid );
            if( storyStatus != Oid.Null )
            {
                selectStatement = selectStatement.AppendUnion(
                    GetStatusOrderSelectStatement( "Story", storyStatus ) );
            }
            var defectStatus = transitionStatuses.DefectStatus( assetOid );
            if (defectStatus != Oid.Null)
            {
                selectStatement = selectStatement.AppendUnion(
                    GetStatusOrderSelectStatement("Defect", defectStatus));
            }
            var testSetStatus = transitionStatuses.TestSetStatus( assetOid );
            if (testSetStatus != Oid.Null)
            {
                selectStatement = selectStatement.AppendUnion(
                    GetStatusOrderSelectStatement("TestSet", testSetStatus));
            }
            return selectStatement;
        }


        /// <summary>
        /// Builds one row holding the literal asset type, the status key, and that status's Order
        /// from Rank. For example, ("Story", status 12) yields Story, 12, and Rank's Order for ID
        /// 12.
        /// </summary>
        private SimpleSelectStatement GetStatusOrderSelectStatement(string assetType, Oid transitionStatusOid)
        {
            // Expression.Infer builds the expression from the key value, and it is used both as a
            // selected column and as the Rank join key.
            Expression statusId = Expression.Infer(transitionStatusOid.Key);

            SimpleSelectStatement statement = new SimpleSelectStatement();
            statement.Select(assetType, "AssetType");
            statement.Select(statusId, "StatusID");
            var statusOrder = statement.From("Rank");
            statement.Select(statusOrder["Order"], "Order");
            statusOrder.OnFieldEqual("ID", statusId);

            return statement;
        }

        /// <summary>
        /// Returns the other children of the same parent that are Tasks or Tests and already have a
        /// status. Process wraps this in NotExists.
        /// </summary>
        private SimpleSelectStatement GetAnySiblingWorkitemStatusNotNullStatment(Expression workitemId)
        {
            var statement = new SimpleSelectStatement();

            var wi = statement.From("Workitem_Now","WI");
            var siblings = wi.InnerJoin("Workitem_Now", "SIBLINGS");
            siblings.OnFieldEqual("ParentID", wi["ParentID"]);
            // This excludes the changed workitem itself, so its own new status does not count as a
            // sibling's.
            siblings.On(Predicate.NotEqual(siblings["ID"], wi["ID"]));
            var tasks = siblings.LeftJoin("Task_Now","TK");
            tasks.OnFieldEqual("ID", siblings["ID"]);
            var tests = siblings.LeftJoin("Test_Now","TS");
            tests.OnFieldEqual("ID", siblings["ID"]);

            statement.WhereEqual(wi["ID"], workitemId);

            statement.Where(Predicate.Equal(siblings["AssetType"], (Expression)"Task").Or(Predicate.Equal(siblings["AssetType"], (Expression)"Test")));

            // The left joins leave the other type's columns null, so each filter applies only to
            // rows of its own type. A Task sibling with a null StatusID fails this line and is
            // excluded, while a Test sibling passes it.
            statement.Where(Predicate.IsNull(tasks["ID"]).Or(Predicate.IsNotNull(tasks["StatusID"])));
            statement.Where(Predicate.IsNull(tests["ID"]).Or(Predicate.IsNotNull(tests["StatusID"])));
        
            return statement;
        }
    }

} // ElviRa.Domain.Rules
