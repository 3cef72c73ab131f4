/*
 * Specifies the Team dimension from the Team and BaseAsset tables, limited to BaseAsset rows of
 * type Team. It carries the name, target velocity value and period, and asset state.
 */
using System.Data;
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class Team : DimensionSpecification
        {
            public Team(): base("Team")
            {
                SourceTables = new[] { "Team", "BaseAsset" };
                WhereClause = "where BaseAsset.AssetType='Team'";
                AddStringField("Name", "BaseAsset.Name");
                // The velocity value is copied as Real, while the period is copied as VarChar(100)
                // text.
                AddNativeField("TargetVelocityValue", "Team.TargetVelocityValue", SqlDbType.Real, 0, "Target Velocity value");
                AddNativeField("TargetVelocityPeriod", "Team.TargetVelocityPeriod", SqlDbType.VarChar, 100, "Target Velocity Period value");
                AddAssetState();
            }
        }
    }
}
