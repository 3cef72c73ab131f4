/*
 * Retrieves Scope items as a tree built from each item's Parent link, ordered by Name, with each
 * item's Indent set to its depth in that tree; closed scopes are dropped unless showClosed is
 * true.
 */
using System.Collections.Generic;
using ElviRa.Model;
using ElviRa.Retrieval;
using ElviRa.Web.Models;

namespace ElviRa.Web.Persistence
{
	public class AllScopes : NamedQuery<Scope>
	{
		private readonly bool _showClosed;

		public AllScopes(bool showClosed)
		{
			_showClosed = showClosed;
		}

		/// <summary>
		/// The parameterless form hides closed scopes.
		/// </summary>
		public AllScopes() : this(false)
		{
		}

		public override IList<Scope> Execute(IMappingBuilder mappingBuilder)
		{
			var mapping = mappingBuilder
			                                             	.For<Scope>()
			                                             	.TreeBy("Parent", false, (item, parent, depth) => item.Indent = depth).OrderBy("Name");
			if (!_showClosed)
			{
				mapping.WhereNotClosed();
			}
			return mapping.Retrieve();
		}
	}
}
