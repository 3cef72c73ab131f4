/*
 * Specifies the Theme dimension from the Theme, Workitem and BaseAsset tables. It carries the
 * name, display id, project, customer, reference, build and estimate, a Parent tree link through
 * Workitem.ParentID, six list-based names, asset state, close data and custom fields for Theme.
 * Path, ParentDisplayId and ParentName are added empty and paired with the FillThemePath and
 * FillThemeParentName post commands. The dimension is excluded from ad hoc use.
 */
using System.Collections.Generic;
using System.Data;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Loaders;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class Theme : DimensionSpecification
        {
            public Theme(
                ICustomConfiguration customConfig,
                IEnumerable<DimensionSpecification> customListsDimensions,
                Project project,
                Member member) : base("Theme") // key must be set again
            {
                // Default this filter to key
                Key.Description = "Filter";
                SourceTables = new[] { "Theme", "Workitem", "BaseAsset" };

                AddStringField("Name", "BaseAsset.Name");
                AddDisplayIdField("DisplayId", "Workitem");
                AddRelatedKey("ProjectKey", "Workitem.ScopeID", project).HideInAdHoc();
                AddRelatedField("ProjectName", "Workitem.ScopeID", project["Name"], "Project Name");
                // CustomerName resolves Theme.CustomerID against the member dimension.
                AddRelatedField("CustomerName", "Theme.CustomerID", member["Name"]);
                AddCustomStringField("Reference", "Workitem.Reference");
                AddCustomStringField("Build", "Theme.LastVersion");
                // Estimate is described as Feature Group Estimate, matching the Feature Group
                // descriptions on ThemeSource, ThemeStatus and ThemeType.
                AddNativeField("Estimate", "Theme.Estimate", SqlDbType.Real, 0, "Feature Group Estimate");
                AddTree("Parent", "Workitem.ParentID");
                // Six list dimensions are built here. Priority reuses WorkitemPriority, as
                // PrimaryWorkitem does, and Complexity reads Theme.RiskID through ThemeComplexity.
                var type = new ThemeType();
                var status = new ThemeStatus();
                var area = new ThemeArea();
                var priority = new WorkitemPriority();
                var complexity = new ThemeComplexity();
                var source = new ThemeSource();
                AddRelatedField("Type", "Theme.CategoryID", type["Name"], "Type");
                AddRelatedField("Status", "Theme.StatusID", status["Name"], "Status");
                // Area goes through AddNotDeadRelatedField, unlike the other lookups.
                AddNotDeadRelatedField("Area", "Theme.AreaID", area["Name"], "Area");
                AddRelatedField("Priority", "Theme.PriorityID", priority["Name"], "Priority");
                AddRelatedField("Complexity", "Theme.RiskID", complexity["Name"], "Complexity");
                // Source is a custom relation on Theme.Source, which has no ID suffix.
                AddCustomRelation("Source", "Theme.Source", source["Name"]);
                // Asset state is read explicitly from BaseAsset.AssetState, as Release also does.
                AddAssetState().SourceColumn("BaseAsset.AssetState");
                AddEmptyField("Path", SqlDbType.NVarChar, 4000, "Path");
                // FillThemePath is queued before FillThemeParentName, each right after the empty
                // columns it serves.
                PostCommands.Add(Commands.FillThemePath);
                AddEmptyField("ParentDisplayId", SqlDbType.VarChar, 30, "Parent DisplayId");
                AddEmptyField("ParentName", SqlDbType.NVarChar, 4000, "Parent Name");
                PostCommands.Add(Commands.FillThemeParentName);
                AddInstigatorNames(member["Name"]);
                AddField(new ClosedDateUTCFieldSpecification(this));
                AddField(new ClosedDateKeyFieldSpecification(this));
                AddField(new ClosedByIDFieldSpecification(this));
                AddRelatedField("ClosedByName", "ClosedAudit.ChangedByID", member["Name"]);

                AddCustomFields(customConfig, customListsDimensions, new[] { "Theme" });
                ExcludeFromAdHoc();
            }
        }
    }
}
