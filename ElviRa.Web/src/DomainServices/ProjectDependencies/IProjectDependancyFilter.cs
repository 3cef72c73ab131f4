/*
 * Shapes dependency graph nodes. It groups primary workitems into nodes, collects epic identifiers
 * in jeopardy as strings, and filters node sets. FilterChildren takes a string list of the same
 * type GetEpicsInJeopardy returns.
 */
using System.Collections.Generic;
using ElviRa.Web.Models.Visualization.Dependencies;

namespace ElviRa.Web.DomainServices.ProjectDependencies {
	public interface IProjectDependancyFilter {
		IEnumerable<DependencyGraphNode> GroupBy(IList<PrimaryWorkitem> items);
		IEnumerable<DependencyGraphNode> FilterChildren(IEnumerable<DependencyGraphNode> items, IEnumerable<string> epicsInJeopardy);
		IEnumerable<DependencyGraphNode> FilterPrimaryNodes(IEnumerable<DependencyGraphNode> items);
		IEnumerable<string> GetEpicsInJeopardy(IEnumerable<PrimaryWorkitem> items);
	}
}
