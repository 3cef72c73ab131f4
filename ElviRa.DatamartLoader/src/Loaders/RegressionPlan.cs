/*
 * Specifies the RegressionPlan dimension from the RegressionPlan and BaseAsset tables. It carries
 * the name, display id, project and owner names with hidden keys, owner short name and username, a
 * nullable reference, asset state and instigator names. It takes no custom configuration, unlike
 * RegressionSuite.
 */
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Loaders;

namespace ElviRa.Morpheus.Loaders
{
	public static partial class Dim
	{
		public class RegressionPlan : DimensionSpecification
		{
			public RegressionPlan(Project project, Member member) : base("RegressionPlan")
			{
				SourceTables = new[] { "RegressionPlan", "BaseAsset" };

				AddStringField("Name", "BaseAsset.Name");
				AddDisplayIdField("DisplayId", "RegressionPlan");
				AddRelatedField("ProjectName", "RegressionPlan.ScopeID", project["Name"]);
				// All three owner columns resolve RegressionPlan.OwnerID against the member
				// dimension.
				AddRelatedField("OwnerName", "RegressionPlan.OwnerID", member["Name"]);
				AddRelatedField("OwnerShortName", "RegressionPlan.OwnerID", member["ShortName"]);
				AddRelatedField("OwnerUsername", "RegressionPlan.OwnerID", member["Username"]);
				AddStringField("Reference", "RegressionPlan.Reference").Nullable();
				AddRelatedKey("ProjectKey", "RegressionPlan.ScopeID", project).HideInAdHoc();
				AddRelatedKey("OwnerKey", "RegressionPlan.OwnerID", member).HideInAdHoc();
				AddAssetState();
				AddInstigatorNames(member["Name"]);
			}
		}
	}
}
