/*
 * Declares the RequestPriority list dimension with that string as both base arguments.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
	public static partial class Dim
	{
		public class RequestPriority : ListDimensionSpecification
		{
			public RequestPriority() : base("RequestPriority", "RequestPriority") { }
		}
	}
}
