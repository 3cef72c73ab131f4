/*
 * Specifies the EpicTest dimension, which holds tests whose parent workitem is an Epic. Each row
 * carries the name, display id, asset state, project, parent epic, test status and type,
 * reference, and custom fields for Test.
 */
using System.Collections.Generic;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Loaders;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class EpicTest : DimensionSpecification
        {
            public EpicTest(
                ICustomConfiguration customConfig,
                IEnumerable<DimensionSpecification> customListsDimensions,
                Epic epic,
                Project project)
                : base("EpicTest")
            {
                SourceTables = new[] { "Test", "Workitem", "BaseAsset" };
                // The exists clause keeps only tests whose ParentID matches an Epic ID.
                // SecondaryWorkitem uses the same clause negated for its tasks and tests.
                WhereClause = "where Workitem.AssetType in ('Test') and exists (select 1 from Epic where Epic.ID = Workitem.ParentID)";

                AddStringField("Name", "BaseAsset.Name");
                AddDisplayIdField("DisplayId", "Workitem");
                AddAssetState();

                AddRelatedKey("ProjectKey", "Workitem.ScopeID", project).HideInAdHoc();
                AddRelatedField("Project", "Workitem.ScopeID", project["Name"], "Project Name");
                // The epic name and display id both resolve Workitem.ParentID against the epic
                // dimension passed in.
                AddRelatedField("EpicName", "Workitem.ParentID", epic["Name"]);
                AddRelatedField("EpicDisplayId", "Workitem.ParentID", epic["DisplayId"]);
                // TestStatus and TestType are created here, and only their Name fields are read.
                var tStatus = new TestStatus();
                var tType = new TestType();
                AddRelatedField("TestStatus", "Test.StatusID", tStatus["Name"]);
                AddRelatedField("TestType", "Test.CategoryID", tType["Name"]);
                AddCustomStringField("Reference", "Workitem.Reference");

                AddCustomFields(customConfig, customListsDimensions, new[] { "Test" });
            }
        }
    }
}
