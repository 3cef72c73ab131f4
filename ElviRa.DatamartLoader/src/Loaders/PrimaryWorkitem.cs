/*
 * Specifies the PrimaryWorkitem dimension. PrimaryWorkitem, Workitem and BaseAsset are required
 * tables, and Story, Defect and TestSet are optional tables that supply the type-specific columns.
 * The constructor resolves references through the dimensions passed in and through eight list
 * dimensions it creates itself. SplitFromDisplayId and SplitFromName are added empty and left for
 * the FillStorySplitFromNameAndDisplayId post command. Custom fields are gathered across all four
 * workitem types this dimension covers.
 */
using System.Collections.Generic;
using System.Data;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Loaders;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class PrimaryWorkitem : DimensionSpecification
        {
            public PrimaryWorkitem(
                ICustomConfiguration customConfig,
                IEnumerable<DimensionSpecification> customListsDimensions,
                Member member,
                Team team,
                Theme theme,
                Project project,
                Iteration iteration,
                Epic epic,
                RegressionSuite suite,
                Environment environment,
                WorkitemStatus workitemStatus,
                Release release)
                : base("PrimaryWorkitem", "Workitem Details")
            {
                SourceTables = new[] { "PrimaryWorkitem", "Workitem", "BaseAsset" };
                OptionalTables = new[] { "Story", "Defect", "TestSet" };

                AddStringField("Name", "BaseAsset.Name");
                AddDisplayIdField("DisplayId", "Workitem");
                // Type is a raw VarChar(100) copy of PrimaryWorkitem.AssetType.
                AddNativeField("Type", "PrimaryWorkitem.AssetType", SqlDbType.VarChar, 100);

                // PlannedEstimate reads Story.OriginalEstimate, and Build reads Story.LastVersion;
                // the column names differ from their sources.
                AddCustomNumericField("PlannedEstimate", "Story.OriginalEstimate");
                AddCustomStringField("Reference", "Workitem.Reference");
                AddCustomStringField("RequestedBy", "Story.RequestedBy");
                AddCustomStringField("Build", "Story.LastVersion");

                // FoundInVersion reads Defect.VersionAffected and ResolvedInBuild reads
                // Defect.FixedInBuild; all five defect text columns are marked Nullable.
                AddStringField("Environment", "Defect.Environment").Nullable();
                AddStringField("FoundInBuild", "Defect.FoundInBuild").Nullable();
                AddStringField("FoundInVersion", "Defect.VersionAffected").Nullable();
                AddStringField("FoundBy", "Defect.FoundBy").Nullable();
                AddStringField("ResolvedInBuild", "Defect.FixedInBuild").Nullable();

                // SplitFrom is a tree link through PrimaryWorkitem.SplitFromID and is hidden in ad
                // hoc use.
                AddTree("SplitFrom", "PrimaryWorkitem.SplitFromID").HideInAdHoc();
                AddEmptyField("SplitFromDisplayId", SqlDbType.VarChar, 30, "Workitem Split From Display Id");
                AddEmptyField("SplitFromName", SqlDbType.NVarChar, 4000, "Workitem Split From Name");

                AddAssetState();
                AddField(new EffectiveAssetStateFieldSpecification(this));
                AddField(new RankFieldSpecification(this));

                // Only the Name field of each of these eight list dimensions is read.
                var source = new WorkitemSource();
                var priority = new WorkitemPriority();
                var risk = new StoryRisk();
                var storyType = new StoryType();
                var defectType = new DefectType();
                var defectResolution = new DefectResolution();
                var classOfService = new ClassOfService();
                var deliveryCategory = new DeliveryCategory();
                
                AddRelatedField("TeamName", "Workitem.TeamID", team["Name"]);
                AddRelatedField("ThemeName", "Workitem.ParentID", theme["Name"]); //This is the old Theme not Strategic Theme check
               
                // Source goes through AddCustomRelation on PrimaryWorkitem.Source, which has no ID
                // suffix, unlike the lookups around it.
                AddCustomRelation("SourceName", "PrimaryWorkitem.Source", source["Name"]);
                AddRelatedField("PriorityName", "PrimaryWorkitem.PriorityID", priority["Name"]);
                AddRelatedField("StatusName", "PrimaryWorkitem.StatusID", workitemStatus["Name"]);
                AddRelatedField("IterationName", "Workitem.TimeboxID", iteration["Name"]);
                // ProjectKey is hidden in ad hoc use, while the project name next to it stays
                // visible.
                AddRelatedKey("ProjectKey", "Workitem.ScopeID", project).HideInAdHoc();
                AddRelatedField("ProjectName", "Workitem.ScopeID", project["Name"]);
                // CustomerName resolves Story.CustomerID against the member dimension, as
                // VerifiedByName and ClosedByName do with their own source columns.
                AddRelatedField("CustomerName", "Story.CustomerID", member["Name"]);
                AddRelatedField("RiskName", "Story.RiskID", risk["Name"]);
                // The epic display id and name use Workitem.SuperID, while ThemeName above uses
                // Workitem.ParentID.
                AddRelatedField("EpicDisplayId", "Workitem.SuperID", epic["DisplayId"]);
                AddRelatedField("EpicName", "Workitem.SuperID", epic["Name"]);
                AddRelatedField("DefectTypeName", "Defect.TypeID", defectType["Name"]);
                AddRelatedField("StoryTypeName", "Story.CategoryID", storyType["Name"]);
               
                AddRelatedField("VerifiedByName", "Defect.VerifiedByID", member["Name"]);
                AddRelatedField("ResolutionName", "Defect.ResolutionReasonID", defectResolution["Name"]);
                // The regression suite and environment names are read from TestSet columns.
                AddRelatedField("RegressionSuiteName", "TestSet.RegressionSuiteID", suite["Name"]);
                AddRelatedField("EnvironmentName", "TestSet.EnvironmentID", environment["Name"]);
                AddRelatedField("ClassOfServiceName", "PrimaryWorkitem.ClassOfServiceID", classOfService["Name"]);
                AddRelatedField("DeliveryCategoryName", "PrimaryWorkitem.DeliveryCategoryID", deliveryCategory["Name"]);

                AddRelatedKey("ReleaseKey", "PrimaryWorkitem.ReleaseID", release).HideInAdHoc();
                AddRelatedField("ReleaseName", "PrimaryWorkitem.ReleaseID", release["Name"]);

                // The done date is built with the PrimaryWorkitem table name, as Epic passes Epic.
                AddField(new DoneDateFieldSpecification(this, "PrimaryWorkitem"));
                AddField(new DoneDateKeyFieldSpecification(this));
                AddField(new ClosedDateUTCFieldSpecification(this));
                AddField(new ClosedDateKeyFieldSpecification(this));
                AddField(new ClosedByIDFieldSpecification(this));
                AddRelatedField("ClosedByName", "ClosedAudit.ChangedByID", member["Name"]);

                // Custom fields are gathered for the base type and for Story, Defect and TestSet,
                // matching the optional tables.
                AddCustomFields(customConfig, customListsDimensions, new[] { "PrimaryWorkitem", "Story", "Defect", "TestSet" });

                // Estimate and CodeComplexityRank are added after the custom fields and copied as
                // Real.
                AddNativeField("Estimate", "PrimaryWorkitem.Estimate", SqlDbType.Real, 0, "Estimate for Workitem");
                AddNativeField("CodeComplexityRank", "PrimaryWorkitem.ComplexityRank", SqlDbType.Real, 0, "Code Complexity Rank for Workitem");

                AddInstigatorNames(member["Name"]);

                PostCommands.Add(Commands.FillStorySplitFromNameAndDisplayId);
            }
        }
    }
}
