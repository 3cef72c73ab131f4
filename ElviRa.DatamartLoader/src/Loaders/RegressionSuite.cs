/*
 * Specifies the RegressionSuite dimension from the RegressionSuite and BaseAsset tables. It
 * reaches its project only through the plan: both project name and project key are read from the
 * RegressionPlan dimension's ProjectName and ProjectKey fields via
 * RegressionSuite.RegressionPlanID. Owner names, a nullable reference, estimate, asset state,
 * instigator names and custom fields for RegressionSuite complete the row.
 */
using System.Collections.Generic;
using System.Data;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Loaders;

namespace ElviRa.Morpheus.Loaders
{
	public static partial class Dim
	{
		public class RegressionSuite : DimensionSpecification
		{
			public RegressionSuite(
				ICustomConfiguration customConfig, 
				IEnumerable<DimensionSpecification> customListsDimensions,
				RegressionPlan plan,
				Member member)
				: base("RegressionSuite")
			{
				SourceTables = new[] { "RegressionSuite", "BaseAsset" };
				AddStringField("Name", "BaseAsset.Name");
				AddDisplayIdField("DisplayId", "RegressionSuite");

				// The plan name and display id resolve the same RegressionPlanID that the hidden
				// RegressionPlanKey uses below.
				AddRelatedField("RegressionPlan", "RegressionSuite.RegressionPlanID", plan["Name"]);
				AddRelatedField("RegressionPlanDisplayId", "RegressionSuite.RegressionPlanID", plan["DisplayId"]);
				AddRelatedField("ProjectName", "RegressionSuite.RegressionPlanID", plan["ProjectName"]);

				AddRelatedField("OwnerName", "RegressionSuite.OwnerID", member["Name"]);
				AddRelatedField("OwnerShortName", "RegressionSuite.OwnerID", member["ShortName"]);
				AddRelatedField("OwnerUsername", "RegressionSuite.OwnerID", member["Username"]);
				AddStringField("Reference", "RegressionSuite.Reference").Nullable();
				// Estimate is copied as Real, with a size of 0 and no description.
				AddNativeField("Estimate", "RegressionSuite.Estimate", SqlDbType.Real, 0);

				AddRelatedKey("RegressionPlanKey", "RegressionSuite.RegressionPlanID", plan).HideInAdHoc();
				// ProjectKey is copied as a plain related field from the plan's ProjectKey rather
				// than built with AddRelatedKey, and it is hidden in ad hoc use.
				AddRelatedField("ProjectKey", "RegressionSuite.RegressionPlanID", plan["ProjectKey"]).HideInAdHoc();
				AddRelatedKey("OwnerKey", "RegressionSuite.OwnerID", member).HideInAdHoc();
				AddAssetState();
				AddInstigatorNames(member["Name"]);

				AddCustomFields(customConfig, customListsDimensions, new[] { "RegressionSuite" });
			}
		}
	}
}
