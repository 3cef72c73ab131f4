/*
 * Appends strings with a separator between them but not before the first, and returns the builder
 * for chaining.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ElviRa.Morpheus.Utility
{
	public static class StringBuilderExtensions
	{
		public static StringBuilder AppendJoin(this StringBuilder builder, IEnumerable<string> strings, string separator)
		{
			bool afterFirst = false;
			foreach(string s in strings)
			{
				if (afterFirst)
					builder.Append(separator);
				else
					afterFirst = true;
				builder.Append(s);
			}
			return builder;
		}
	}
}
