/*
 * Specifies the Goal dimension from the Goal and BaseAsset tables. It carries the name, display id
 * and asset state, type and priority names, the project name with a hidden key, the team name,
 * planned and assessed business values, the Stretch flag, instigator names and custom fields for
 * Goal.
 */
using System.Collections.Generic;
using System.Data;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Loaders;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class Goal : DimensionSpecification
        {
            public Goal(
                ICustomConfiguration customConfig,
                IEnumerable<DimensionSpecification> customListsDimensions,
                Member member,
                Project project,
                Team team
                ) : base("Goal")
            {
                SourceTables = new[] { "Goal", "BaseAsset" };

                AddStringField("Name", "BaseAsset.Name");
                AddDisplayIdField("DisplayId", "Goal");

                AddAssetState();

                // GoalType and GoalPriority are created here rather than injected, and only their
                // Name fields are read.
                var type = new GoalType();
                var priority = new GoalPriority();

                AddRelatedField("Type", "Goal.CategoryID", type["Name"]);
                AddRelatedField("Priority", "Goal.PriorityID", priority["Name"]);

                // The project name and key both resolve Goal.ScopeID. The key alone is hidden in
                // ad hoc use.
                AddRelatedField("ProjectName", "Goal.ScopeID", project["Name"]);
                AddRelatedKey("ProjectKey", "Goal.ScopeID", project).HideInAdHoc();
                AddRelatedField("Team", "Goal.TeamID", team["Name"]);

                // Both business values are copied from Goal as Real with a size of 0 and are given
                // readable descriptions.
                AddNativeField("PlannedBusinessValue", "Goal.PlannedBusinessValue", SqlDbType.Real, 0, "Planned Business Value");
                AddNativeField("AssessedBusinessValue", "Goal.AssessedBusinessValue", SqlDbType.Real, 0, "Assessed Business Value");

                // Stretch is added through AddBooleanField rather than as a native column.
                AddBooleanField("Stretch", "Goal.Stretch");

                AddInstigatorNames(member["Name"]);

                AddCustomFields(customConfig, customListsDimensions, new[] { "Goal" });
            }
        }
    }
}
