/*
 * Moves the parent Epic to a configured transition status when a child workitem gets its first
 * status and no sibling already has one, and only if that status is further along in rank order.
 * Process resolves the configured status and turns it into a one-row select of AssetType, StatusID
 * and Order. It joins that row into a history-tracked update of Epic_Now through the workitem,
 * scope, scheme and selected-list chain. A Test links to the epic through ParentID and other
 * workitems link through SuperID, and this choice is repeated in the join, the filter and
 * GetParentID.
 */
using System.Data;
using ElviRa.Meta;
using ElviRa.Relational;
using ElviRa.ServiceLocator;

namespace ElviRa.Domain.Rules
{
    public class TransitionEpicStatusWhenChildStatusChanges : RuleBase, IAssignmentRule
    {
        private IAssetType _assetTypeTest;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _assetTypeTest = meta.GetAssetType("Test");
        }

        public void Process(IAssignmentRuleContext ctx)
        {
            // Only a literal ID is handled; for any other ID expression the rule adds no change.
            var id = (ctx.ID as LiteralExpression)?.Value;
            if (id == null)
            {
                return;
            }

            var transitionStatuses = Locator.Resolve<SystemConfigStatusTransitionHelper>();

            // A null result means no epic transition status is configured, so no update is
            // generated.
            var combined = UnionSelectStatements(transitionStatuses);
            if (combined == null)
            {
                return;
            }
            var updater = ctx.UpdateStatementWithHistoryTracking("Epic_Now");
            var epicUpdateFrom = updater.UpdateTable;
            var workitemJoin = epicUpdateFrom.Join("Workitem_Now", "W");
            Expression valueCheck;
            if (ctx.MainAssetType == _assetTypeTest)
            {
                workitemJoin.OnFieldsEqual("ParentID", "ID");
                // valueCheck is the Order of the epic's current status, reached from the changed
                // workitem through its parent or super link.
                valueCheck = ctx.Final(ctx.MainAssetType.GetAttributeDefinition("Parent:Epic.Status.Order"));
            }
            else
            {
                workitemJoin.OnFieldsEqual("SuperID", "ID");
                valueCheck = ctx.Final(ctx.MainAssetType.GetAttributeDefinition("Super:Epic.Status.Order"));
            }

            var scopeJoin = workitemJoin.InnerJoin("Scope_Now", "S");
            scopeJoin.OnFieldEqual("ID", workitemJoin["ScopeID"]);
            var schemeJoin = scopeJoin.InnerJoin("Scheme_Now", "SC");
            schemeJoin.OnFieldEqual("ID", scopeJoin["SchemeID"]);
            var schemeSelectedValuesJoin = schemeJoin.InnerJoin("SchemeSelectedValues", "SCSV");
            schemeSelectedValuesJoin.OnFieldEqual("SchemeID", schemeJoin["ID"]);
            // AuditEnd IS NULL keeps only lists still selected for the workitem's scheme.
            schemeSelectedValuesJoin.OnFieldIsNull("AuditEnd");
            var listJoin = schemeSelectedValuesJoin.InnerJoin("List_Now", "L");
            listJoin.OnFieldEqual("ID", schemeSelectedValuesJoin["ListID"]);
            // Restricts the joined lists to the asset type the helper reports for epic statuses.
            listJoin.On(Predicate.Equal(listJoin["AssetType"], Expression.Literal(transitionStatuses.EpicStatusAssetType, DbType.String)));

            var combinedJoin = epicUpdateFrom.Join(combined, "X"); 
            combinedJoin.OnFieldsEqual("AssetType", "AssetType");
            // Tying StatusID to a list row means the configured status must be one of the scheme's
            // selected values; otherwise no row joins and nothing is updated.
            combinedJoin.OnFieldEqual("StatusID", listJoin["ID"]);
            updater.Update("StatusID", combinedJoin["StatusID"]);
            updater.Update("AuditBegin", ctx.Audit);

            updater.Where(Predicate.Equal(workitemJoin["ID"], ctx.ID));
            if (ctx.MainAssetType == _assetTypeTest)
            {
                updater.Where(Predicate.Equal(workitemJoin["ParentID"], updater["ID"]));
            }
            else
            {
                updater.Where(Predicate.Equal(workitemJoin["SuperID"], updater["ID"]));                
            }
            // The update only moves forward. With no current status, or a current Order of 10
            // against a target Order of 20, the epic is updated; with a current Order of 30 it is
            // left unchanged.
            updater.Where(Predicate.Or(Predicate.IsNull(valueCheck), Predicate.LessThan(valueCheck, combinedJoin["Order"])));
            // Lists whose state is Dead or higher are excluded.
            updater.Where(Predicate.LessThan(listJoin["AssetState"], (byte) AssetState.Dead));

            // The update fires only when the changed workitem's status goes from null to a value
            // and both sibling queries find no other child that already has a status. As a result,
            // only the first child to get a status moves the epic.
            var conditions = Predicate
                .And(ctx.Original(ctx.MainAssetType.GetAttributeDefinition("Status")).IsNull(),
                    ctx.Final(ctx.MainAssetType.GetAttributeDefinition("Status")).IsNotNull())
                .And(Predicate.NotExists(GetPrimarySiblingWorkitemStatusNotNullStatment(ctx.ID, ctx.MainAssetType)))
                .And(Predicate.NotExists(GetTestSiblingWorkitemStatusNotNullStatment(ctx.ID, ctx.MainAssetType)));

            ctx.AddCascadingChange(new IfStatement(conditions, updater));
        }

        private SimpleSelectStatement UnionSelectStatements(SystemConfigStatusTransitionHelper transitionStatuses)
        {
            SimpleSelectStatement simpleSelectStatement = null;
            // With no configured epic status the method returns null, which Process treats as
            // nothing to do.
            if (transitionStatuses.EpicStatus != Oid.Null)
            {
                simpleSelectStatement = simpleSelectStatement.AppendUnion(GetStatusOrderSelectStatement("Epic", transitionStatuses.EpicStatus));
            }
            return simpleSelectStatement;
        }

        private SimpleSelectStatement GetStatusOrderSelectStatement(string assetType, Oid transitionStatusOid)
        {
            // The Oid key becomes a literal StatusID, and the Rank row with that ID supplies the
            // Order used in the forward-only check.
            Expression transitionStatusExpression = Expression.Infer(transitionStatusOid.Key);
            var simpleSelectStatement = new SimpleSelectStatement();
            simpleSelectStatement.Select(assetType, "AssetType");
            simpleSelectStatement.Select(transitionStatusExpression, "StatusID");
            var rankTable = simpleSelectStatement.From("Rank");
            simpleSelectStatement.Select(rankTable["Order"], "Order");
            rankTable.OnFieldEqual("ID", transitionStatusExpression);
            return simpleSelectStatement;
        }

        /// <summary>
        /// Looks for other Story, Defect or TestSet workitems under the same super as the changed
        /// workitem that already have a StatusID.
        /// </summary>
        private SimpleSelectStatement GetPrimarySiblingWorkitemStatusNotNullStatment(Expression workitemId, IAssetType assetType)
        {
            var simpleSelectStatement = new SimpleSelectStatement();
            var workitemNowTable = simpleSelectStatement.From("Workitem_Now", "WI");
            var primaryworkitemJoin = workitemNowTable.InnerJoin("PrimaryWorkitem_Now", "PW");
            primaryworkitemJoin.OnFieldEqual("ID", workitemNowTable["ID"]);
            var parentId = GetParentID(workitemId, assetType);
            simpleSelectStatement.WhereNotEqual(workitemNowTable["ID"], workitemId);
            // parentId is a scalar subquery that looks up the changed workitem's link in
            // Workitem_Now by ID.
            simpleSelectStatement.Where(Predicate.Equal(parentId, workitemNowTable["SuperID"]));
            simpleSelectStatement.Where(
                Predicate.Equal(primaryworkitemJoin["AssetType"], "Story")
                    .Or(Predicate.Equal(primaryworkitemJoin["AssetType"], "Defect"))
                    .Or(Predicate.Equal(primaryworkitemJoin["AssetType"], "TestSet")));
            simpleSelectStatement.Where(
                Predicate.IsNull(primaryworkitemJoin["ID"]).
                    Or(Predicate.IsNotNull(primaryworkitemJoin["StatusID"])));
            return simpleSelectStatement;
        }

        /// <summary>
        /// Performs the same sibling check for Test workitems, but matches them through ParentID
        /// instead of SuperID.
        /// </summary>
        private SimpleSelectStatement GetTestSiblingWorkitemStatusNotNullStatment(Expression workitemId, IAssetType assetType)
        {
            var simpleSelectStatement = new SimpleSelectStatement();
            var workitemNowTable = simpleSelectStatement.From("Workitem_Now", "WI");
            var testWorkitemJoin = workitemNowTable.InnerJoin("Test_Now", "PW");
            testWorkitemJoin.OnFieldEqual("ID", workitemNowTable["ID"]);
            var parentId = GetParentID(workitemId, assetType);
            simpleSelectStatement.WhereNotEqual(workitemNowTable["ID"], workitemId);
            simpleSelectStatement.Where(Predicate.Equal(parentId, workitemNowTable["ParentID"]));
            simpleSelectStatement.Where(Predicate.Equal(testWorkitemJoin["AssetType"], "Test"));
            simpleSelectStatement.Where(
                Predicate.IsNull(testWorkitemJoin["ID"])
                    .Or(Predicate.IsNotNull(testWorkitemJoin["StatusID"])));
            return simpleSelectStatement;
        }

        /// <summary>
        /// Returns a scalar subquery of the workitem's ParentID for a Test and its SuperID
        /// otherwise, which matches the join choice in Process.
        /// </summary>
        private Expression GetParentID(Expression workitemId, IAssetType assetType)
        {
            var sub = new SimpleSelectStatement();
            var workitemNowTable = sub.From("Workitem_Now", "WN");
            if (_assetTypeTest == assetType)
            {
                sub.Select(workitemNowTable["ParentID"]);
            }
            else
            {
                sub.Select(workitemNowTable["SuperID"]);
            }
            sub.WhereEqual(workitemNowTable["ID"], workitemId);
            return Expression.Subquery(sub);
        }        
    }
}
