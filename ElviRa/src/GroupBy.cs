/*
 * Grouping specification built on OrderBase, with a shared Empty instance meaning no grouping.
 */
namespace ElviRa
{
	public class GroupBy : OrderBase
	{
		public static readonly GroupBy Empty = new GroupBy();

		private GroupBy()
			: base(0)
		{
		}

		public GroupBy(IAttributeDefinition attribdef, Order direction)
			: base(attribdef, direction)
		{
		}

		private GroupBy(string token, INameResolver svc)
			: base(token, svc)
		{
		}

		public static GroupBy FromToken(string token, INameResolver svc)
		{
			// Null or empty tokens return the shared Empty instance instead of being parsed.
			return token == null || token.Length == 0 ? Empty : new GroupBy(token, svc);
		}
	}
}
