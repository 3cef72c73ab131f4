/*
 * Specifies the Environment dimension from the Environment table. It includes the name and display
 * id, the owning project's name and hidden key, the asset state, instigator names taken from the
 * member Name field, and any custom fields configured for Environment.
 */
using System.Collections.Generic;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Loaders;

namespace ElviRa.Morpheus.Loaders
{
	public static partial class Dim
	{
		public class Environment : DimensionSpecification
		{
			public Environment(
				ICustomConfiguration customConfig,
				IEnumerable<DimensionSpecification> customListsDimensions,
				Member member,
				Project project
				) : base("Environment")
			{
				SourceTables = new[] { "Environment" };

				AddStringField("Name", "Environment.Name");
				AddDisplayIdField("DisplayId", "Environment");
				// The project name and key both resolve Environment.ScopeID against the project
				// dimension passed in.
				AddRelatedField("ProjectName", "Environment.ScopeID", project["Name"]);
				AddRelatedKey("ProjectKey", "Environment.ScopeID", project).HideInAdHoc();
				AddAssetState();
				AddInstigatorNames(member["Name"]);

				AddCustomFields(customConfig, customListsDimensions, new[] {"Environment"});
			}
		}
	}
}
