/*
 * Specifies the RegressionTest dimension from the RegressionTest and BaseAsset tables. It carries
 * the name, display id, project, team, status and type, a nullable reference, the regression test
 * it was generated from, asset state, instigator names and custom fields for RegressionTest.
 */
using System.Collections.Generic;
using System.Data;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Loaders;

namespace ElviRa.Morpheus.Loaders
{
	public static partial class Dim
	{
		public class RegressionTest : DimensionSpecification
		{
			public RegressionTest(
				ICustomConfiguration customConfig,
				IEnumerable<DimensionSpecification> customListsDimensions,
				Member member,
				Project project,
				Team team
				)
				: base("RegressionTest")
			{
				SourceTables = new[] { "RegressionTest", "BaseAsset" };

				AddStringField("Name", "BaseAsset.Name");
				AddDisplayIdField("DisplayId", "RegressionTest");

				// Status and type are list dimensions created locally, and only their Name fields
				// are read.
				var status = new RegressionTestStatus();
				var type = new TestType();
				AddRelatedField("ProjectName", "RegressionTest.ScopeID", project["Name"]);
				AddRelatedField("TeamName", "RegressionTest.TeamID", team["Name"]);
				AddRelatedField("StatusName", "RegressionTest.StatusID", status["Name"]);
				AddRelatedField("TypeName", "RegressionTest.CategoryID", type["Name"]);
				AddStringField("Reference", "RegressionTest.Reference").Nullable();

				// The project and team keys are hidden in ad hoc use, while their names above stay
				// visible.
				AddRelatedKey("ProjectKey", "RegressionTest.ScopeID", project).HideInAdHoc();
				AddRelatedKey("TeamKey", "RegressionTest.TeamID", team).HideInAdHoc();

				// hidden fields for filtering support
				AddRelatedKey("GeneratedFromTestKey", "RegressionTest.GeneratedFromID").ExcludeFromAdHoc();
				// The generated-from name and display id are added empty. SecondaryWorkitem queues
				// FillTestNameAndDisplayIdOnRegressionTest for this dimension.
				AddEmptyField("GeneratedFromTestName", SqlDbType.NVarChar, 4000);
				AddEmptyField("GeneratedFromTestDisplayId", SqlDbType.VarChar, 30);

				AddAssetState();
				AddInstigatorNames(member["Name"]);

				AddCustomFields(customConfig, customListsDimensions, new[] { "RegressionTest" });
			}
		}
	}
}
