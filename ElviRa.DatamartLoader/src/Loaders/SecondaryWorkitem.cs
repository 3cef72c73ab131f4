/*
 * Specifies the SecondaryWorkitem dimension for tasks and tests. Workitem and BaseAsset are
 * required tables and Task and Test are optional ones, and any workitem whose parent is an Epic is
 * skipped. Each row carries the parent primary workitem's name and display id, project, iteration
 * and team, and the task and test details. It also carries the regression test a test was
 * generated from, rank, estimates, close data and custom fields for both types. The queued post
 * command targets the RegressionTest dimension.
 */
using System.Collections.Generic;
using System.Data;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Loaders;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class SecondaryWorkitem : DimensionSpecification
        {
            public SecondaryWorkitem(
                ICustomConfiguration customConfig,
                IEnumerable<DimensionSpecification> customListsDimensions,
                Member member,
                Project project,
                Iteration iteration,
                Team team,
                PrimaryWorkitem primaryWorkitem,
                RegressionTest regressionTest)
                : base("SecondaryWorkitem", "Task and Test Details")
            {
                SourceTables = new[] { "Workitem", "BaseAsset" };
                OptionalTables = new[] { "Task", "Test" };
                // Tests whose parent is an Epic are picked up by EpicTest instead, through the
                // matching exists clause.
                WhereClause = "where Workitem.AssetType in ('Task','Test') and not exists (select 1 from Epic where Epic.ID = Workitem.ParentID)";

                AddStringField("Name", "BaseAsset.Name");
                AddDisplayIdField("DisplayId", "Workitem");
                // Given the filter above, Type copies Workitem.AssetType and so reads Task or
                // Test.
                AddNativeField("Type", "Workitem.AssetType", SqlDbType.VarChar, 100);
                AddAssetState();

                AddRelatedKey("ProjectKey", "Workitem.ScopeID", project).HideInAdHoc();
                AddRelatedField("Project", "Workitem.ScopeID", project["Name"], "Project Name");
                AddRelatedField("IterationName", "Workitem.TimeboxID", iteration["Name"]);
                AddRelatedField("TeamName", "Workitem.TeamID", team["Name"]);
                // The workitem name and display id resolve Workitem.ParentID against the
                // PrimaryWorkitem dimension passed in.
                AddRelatedField("WorkitemName", "Workitem.ParentID", primaryWorkitem["Name"]);
                AddRelatedField("WorkitemDisplayId", "Workitem.ParentID", primaryWorkitem["DisplayId"]);
                AddCustomStringField("Reference", "Workitem.Reference");
                // Three task lists and two test lists are created locally, and only their Name
                // fields are read.
                var tStatus = new TaskStatus();
                var tType = new TaskType();
                var tSource = new TaskSource();
                var teStatus = new TestStatus();
                var teType = new TestType();
                AddRelatedField("TaskStatus", "Task.StatusID", tStatus["Name"]);
                AddRelatedField("TaskType", "Task.CategoryID", tType["Name"]);
                // Task source goes through AddCustomRelation on Task.Source, which has no ID
                // suffix.
                AddCustomRelation("TaskSource", "Task.Source", tSource["Name"]);

                AddCustomStringField("TaskBuild", "Task.LastVersion");

                AddRelatedField("TestStatus", "Test.StatusID", teStatus["Name"]);
                AddRelatedField("TestType", "Test.CategoryID", teType["Name"]);
                // The generated-from name and display id resolve Test.GeneratedFromID against the
                // RegressionTest dimension passed in.
                AddRelatedField("TestGeneratedFromName", "Test.GeneratedFromID", regressionTest["Name"]);
                AddRelatedField("TestGeneratedFromDisplayId", "Test.GeneratedFromID", regressionTest["DisplayId"]);

                // Custom fields are gathered for both Task and Test.
                AddCustomFields(customConfig, customListsDimensions, new[] { "Task", "Test" });
                AddField(new RankFieldSpecification(this));
                AddNativeField("DetailEstimate", "Workitem.DetailEstimate", SqlDbType.Real, 0);
                AddNativeField("ToDo", "Workitem.ToDo", SqlDbType.Real, 0);
                
                AddInstigatorNames(member["Name"]);

                AddField(new ClosedDateUTCFieldSpecification(this));
                AddField(new ClosedDateKeyFieldSpecification(this));
                AddField(new ClosedByIDFieldSpecification(this));
                AddRelatedField("ClosedByName", "ClosedAudit.ChangedByID", member["Name"]);

                //Need to go back and fill in the TestName dim with this info
                PostCommands.Add(Commands.FillTestNameAndDisplayIdOnRegressionTest);
            }
        }
    }
}
