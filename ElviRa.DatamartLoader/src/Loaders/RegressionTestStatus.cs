/*
 * Declares the RegressionTestStatus list dimension and passes that same string as both base
 * arguments.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
	public static partial class Dim
	{
		public class RegressionTestStatus : ListDimensionSpecification
		{
			public RegressionTestStatus() : base("RegressionTestStatus", "RegressionTestStatus") { }
		}
	}
}
