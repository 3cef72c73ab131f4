/*
 * Declares the BuildStatus list dimension and passes that string for both base arguments.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
	public static partial class Dim
	{
		public class BuildStatus : ListDimensionSpecification
		{
			public BuildStatus() : base("BuildStatus", "BuildStatus") { }
		}
	}
}
