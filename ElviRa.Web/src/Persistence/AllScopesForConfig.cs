/*
 * Runs the Parent-linked tree query, ordered by Name, over ScopeForSelectList items and sets each
 * Indent to the item's depth; without showClosed, WhereNotClosed filters closed scopes out before
 * Retrieve.
 */
using System.Collections.Generic;
using ElviRa.Model;
using ElviRa.Retrieval;
using ElviRa.Web.Models;

namespace ElviRa.Web.Persistence
{
	public class AllScopesForConfig : NamedQuery<ScopeForSelectList>
	{
		private readonly bool _showClosed;

		public AllScopesForConfig(bool showClosed)
		{
			_showClosed = showClosed;
		}

		/// <summary>
		/// Defaults to hiding closed scopes.
		/// </summary>
		public AllScopesForConfig() : this(false)
		{
		}

		public override IList<ScopeForSelectList> Execute(IMappingBuilder mappingBuilder)
		{
			var mapping = mappingBuilder
			                                                          	.For<ScopeForSelectList>()
			                                                          	.TreeBy("Parent", false, (item, parent, depth) => item.Indent = depth).OrderBy("Name");
			if (!_showClosed)
			{
				mapping.WhereNotClosed();
			}
			return mapping.Retrieve();
		}
	}
}
