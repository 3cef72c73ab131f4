/*
 * Declares the RequestResolution list dimension with that string as both base arguments.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
	public static partial class Dim
	{
		public class RequestResolution : ListDimensionSpecification
		{
			public RequestResolution() : base("RequestResolution", "RequestResolution") { }
		}
	}
}
