/*
 * Specifies the Project dimension from the Scope and BaseAsset tables. It carries dates with date
 * keys, owner, test suite, schedule and scheme references, iteration length and gap from the
 * schedule dimension, status and planning level, a Parent tree link, target values, close data and
 * custom fields for Scope. Path and ParentName are each added empty right before the post command
 * queued to fill them. The dimension is excluded from ad hoc use and its key is described as
 * Filter.
 */
using System.Collections.Generic;
using System.Data;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Loaders;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class Project : DimensionSpecification
        {
            public Project(
                ICustomConfiguration customConfig,
                IEnumerable<DimensionSpecification> customListsDimensions,
                Member member,
                Schedule schedule,
                TestSuite testSuite,
                Scheme scheme)
                : base("Project")
            {
                // Default this filter to key
                Key.Description = "Filter";
                SourceTables = new[] { "Scope", "BaseAsset" };

                // Status and planning level are list dimensions created here, and only their Name
                // fields are read.
                var status = new ProjectStatus();
                var projectPlanningLevel = new ProjectPlanningLevel();
                AddStringField("Name", "BaseAsset.Name");

                AddDateField("BeginDate", "Scope.BeginDate");
                // The date keys read the same Scope columns as the dates and are excluded from ad
                // hoc use.
                AddDateKeyField("BeginDateKey", "Scope.BeginDate").ExcludeFromAdHoc();

                AddDateField("EndDate", "Scope.EndDate");
                AddDateKeyField("EndDateKey", "Scope.EndDate").ExcludeFromAdHoc();

                AddRelatedKey("OwnerMemberKey", "Scope.OwnerID", member).HideInAdHoc();
                AddRelatedKey("TestSuiteKey", "Scope.TestSuiteID", testSuite).HideInAdHoc();
                // ScheduleKey stays visible in ad hoc use, while the owner, test suite and scheme
                // keys are hidden.
                AddRelatedKey("ScheduleKey", "Scope.ScheduleID", schedule);
                AddRelatedKey("SchemeKey", "Scope.SchemeID", scheme).HideInAdHoc();
                AddRelatedField("OwnerName", "Scope.OwnerID", member["Name"]);
                AddRelatedField("OwnerShortName", "Scope.OwnerID", member["ShortName"]);
                AddRelatedField("OwnerUsername", "Scope.OwnerID", member["Username"]);
                AddRelatedField("ScheduleName", "Scope.ScheduleID", schedule["Name"]);
                // IterationLength and IterationGap are copied from the Schedule dimension's text
                // columns of the same names, not read from Scope.
                AddRelatedField("IterationLength", "Scope.ScheduleID", schedule["IterationLength"]);
                AddRelatedField("IterationGap", "Scope.ScheduleID", schedule["IterationGap"]);
                AddRelatedField("Status", "Scope.StatusID", status["Name"]);
                AddRelatedField("PlanningLevel", "Scope.PlanningLevelID", projectPlanningLevel["Name"]);
                
                // The scheme name is described as Workspace.
                AddRelatedField("SchemeName", "Scope.SchemeID", scheme["Name"], "Workspace");
                // Parent links each project to the project in Scope.ParentID.
                AddTree("Parent", "Scope.ParentID");

                AddAssetState();

                AddNativeField("TargetSwag", "Scope.TargetSwag", SqlDbType.Real, 0, "Target Swag value");
                AddNativeField("TargetEstimate", "Scope.TargetEstimate", SqlDbType.Real, 0, "Target Estimate value");
                AddEmptyField("Path", SqlDbType.NVarChar, 4000, "Project Path");
                PostCommands.Add(Commands.FillProjectPath);
                AddEmptyField("ParentName", SqlDbType.NVarChar, 4000);
                PostCommands.Add(Commands.FillProjectParentName);
                AddInstigatorNames(member["Name"]);
                AddField(new ClosedDateUTCFieldSpecification(this));
                AddField(new ClosedDateKeyFieldSpecification(this));
                AddField(new ClosedByIDFieldSpecification(this));
                AddRelatedField("ClosedByName", "ClosedAudit.ChangedByID", member["Name"]);

                AddCustomFields(customConfig, customListsDimensions, new[] { "Scope" });
                ExcludeFromAdHoc();
            }
        }
    }
}
