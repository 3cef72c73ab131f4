/*
 * Specifies the Epic dimension over the Epic, Workitem and BaseAsset tables. The constructor
 * registers columns in order and resolves status, priority, type, source, team, project, release
 * and member references through the dimensions passed in or created locally. ParentDisplayId,
 * ParentName and Path are added empty, and the FillEpicPath and FillEpicParentName post commands
 * are queued to fill them. The whole dimension is excluded from ad hoc use.
 */
using System.Collections.Generic;
using System.Data;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Loaders;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class Epic : DimensionSpecification
        {
            public Epic(
                ICustomConfiguration customConfig,
                IEnumerable<DimensionSpecification> customListsDimensions,
                Project project,
                Member member,
                EpicStatus epicStatus,
                Team team,
                Release plannedRelease) : base("Epic") // key must be set again
            {
                // The key column is described as Filter.
                Key.Description = "Filter";
                SourceTables = new[] { "Epic", "Workitem", "BaseAsset" };

                AddStringField("Name", "BaseAsset.Name");
                AddDisplayIdField("DisplayId", "Workitem");
                AddRelatedKey("ProjectKey", "Workitem.ScopeID", project).HideInAdHoc();
                AddRelatedField("ProjectName", "Workitem.ScopeID", project["Name"]);
                // Source, priority and type are list dimensions created here rather than injected;
                // only their Name fields are read.
                var source = new WorkitemSource();
                var priority = new EpicPriority();
                var type = new EpicType();
                AddRelatedField("StatusName", "Epic.StatusID", epicStatus["Name"], "Status");
                AddRelatedField("PriorityName", "Epic.PriorityID", priority["Name"], "Priority");
                AddRelatedField("TypeName", "Epic.CategoryID", type["Name"], "Type");
                // Source goes through AddCustomRelation on Epic.Source, which has no ID suffix.
                // The other lookups use AddRelatedField on ID columns.
                AddCustomRelation("SourceName", "Epic.Source", source["Name"], "Source");
                // The team column is both described and explained as Target Team.
                AddRelatedField("TeamName", "Workitem.TeamID", team["Name"], "Target Team", "Target Team");

                AddCustomStringField("Reference", "Workitem.Reference");
                AddCustomStringField("RequestedBy", "Epic.RequestedBy");
                // Value, Swag and Risk are copied as Real with a size of 0 and are described by
                // their own names.
                AddNativeField("Value", "Epic.Value", SqlDbType.Real, 0, "Value");
                AddNativeField("Swag", "Epic.Swag", SqlDbType.Real, 0, "Swag");
                AddNativeField("Risk", "Epic.Risk", SqlDbType.Real, 0, "Risk");

                // AddTree links each epic to its parent through Workitem.SuperID. The two parent
                // columns after it are placeholders at load time.
                AddTree("Parent", "Workitem.SuperID");
                AddEmptyField("ParentDisplayId", SqlDbType.VarChar, 30, "Parent DisplayId");
                AddEmptyField("ParentName", SqlDbType.NVarChar, 4000, "Parent Name");
                AddAssetState();
                AddField(new EffectiveAssetStateFieldSpecification(this));
                AddField(new RankFieldSpecification(this));

                AddDateField("PlannedStartDate", "Epic.PlannedStart", "Planned Begin");
                AddDateField("PlannedEndDate", "Epic.PlannedEnd", "Planned End");

                AddEmptyField("Path", SqlDbType.NVarChar, 4000, "Path", "Full path to Epic as text");

                // The done date is built with the Epic table name. ClosedByName resolves
                // ClosedAudit.ChangedByID against member names.
                AddField(new DoneDateFieldSpecification(this, "Epic"));
                AddField(new DoneDateKeyFieldSpecification(this));
                AddField(new ClosedDateUTCFieldSpecification(this));
                AddField(new ClosedDateKeyFieldSpecification(this));
                AddField(new ClosedByIDFieldSpecification(this));
                AddRelatedField("ClosedByName", "ClosedAudit.ChangedByID", member["Name"]);

                // The planned release key is hidden in ad hoc use while its name stays visible,
                // the same pairing used for ProjectKey and ProjectName.
                AddRelatedKey("PlannedReleaseKey", "Epic.PlannedReleaseID", plannedRelease).HideInAdHoc();
                AddRelatedField("PlannedReleaseName", "Epic.PlannedReleaseID", plannedRelease["Name"]);

                AddNativeField("CodeComplexityRank", "Epic.ComplexityRank", SqlDbType.Real, 0, "Code Complexity Rank for this Epic");

                // Custom fields are gathered for the Epic asset type only.
                AddCustomFields(customConfig, customListsDimensions, new[] { "Epic" });
                AddInstigatorNames(member["Name"]);

                // FillEpicPath is queued before FillEpicParentName.
                PostCommands.Add(Commands.FillEpicPath);
                PostCommands.Add(Commands.FillEpicParentName);
                ExcludeFromAdHoc();
            }
        }
    }
}
