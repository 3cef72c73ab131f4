/*
 * Specifies the BuildProject dimension. It takes the name from BaseAsset and a nullable Reference
 * from the BuildProject table.
 */
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Loaders;

namespace ElviRa.Morpheus.Loaders
{
	public static partial class Dim
	{
		public class BuildProject : DimensionSpecification
		{
			public BuildProject() : base("BuildProject")
			{
				SourceTables = new[] { "BuildProject", "BaseAsset" };
				AddStringField("Name", "BaseAsset.Name");
				AddStringField("Reference", "BuildProject.Reference").Nullable();
			}
		}
	}
}
