/*
 * Declares the DefectResolution list dimension with the same string as both base arguments.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
	public static partial class Dim
	{
		public class DefectResolution : ListDimensionSpecification
		{
			public DefectResolution() : base("DefectResolution", "DefectResolution") { }
		}
	}
}
