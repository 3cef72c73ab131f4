/*
 * Turns primary workitems into dependency graph nodes. GroupBy puts each workitem under its first
 * category-filtered tracked epic, or under the workitem itself when it has none, and gathers
 * children and implicit dependants as child nodes. FilterChildren keeps only child links that
 * point at nodes in the graph and marks jeopardy from GetEpicsInJeopardy's tokens and scope from
 * the context manager. FilterPrimaryNodes drops nodes that neither have children nor appear as a
 * child.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.Models.Visualization.Dependencies;

namespace ElviRa.Web.DomainServices.ProjectDependencies
{
	public class ProjectDependancyFilter : IProjectDependancyFilter
	{
		private readonly IContextManager _contextManager;

		public ProjectDependancyFilter(IContextManager contextManager)
		{
			_contextManager = contextManager;
		}

		public IEnumerable<DependencyGraphNode> GroupBy(IList<PrimaryWorkitem> items)
		{
			var rtnValue = new List<DependencyGraphNode>();
			// The grouping key is the first tracked epic's OidToken, or the workitem's own token
			// when it tracks no epic. Two workitems under epic E form one group, while an
			// epic-less workitem W forms its own group.
			var fromList = items.GroupBy(pwi => (pwi.CategoryFilteredTrackedEpic.FirstOrDefault() ?? (IDependencyGraphNode)pwi).OidToken);
			foreach (var pwiGrouped in fromList)
			{
				// The parent comes from the group's first item. Every item shares the group key,
				// so this epic or workitem carries the group's token.
				var parent = (pwiGrouped.First().CategoryFilteredTrackedEpic.FirstOrDefault() ??
				              (IDependencyGraphNode)pwiGrouped.First());
				var group = pwiGrouped.SelectMany(wi => wi.children.Concat(wi.ImplicitDependants).Select(dp => new DependancyGraphChildNode(dp)));
				// Children gathered from several workitems under one epic can repeat, so
				// DistinctOn keeps one child node per OidToken.
				group = group.DistinctOn(c => c.OidToken);
				rtnValue.Add(new DependencyGraphNode(parent, group));
			}
			return rtnValue;
		}

		public IEnumerable<DependencyGraphNode> FilterChildren(IEnumerable<DependencyGraphNode> items, IEnumerable<string> epicsInJeopardy)
		{
			// These are the tokens of the graph's own nodes. A child link is kept only when it
			// points at one of them.
			var childrenToKeep = items.Select(d => d.OidToken);

			var filteredDepClone = items
				.Select(dv => new DependencyGraphNode(dv,
							   dv.children.Where(dvc => childrenToKeep
										 .Any(oidsToKeep => oidsToKeep == dvc.OidToken)))
							   {
								   // A node already in jeopardy stays in jeopardy, and any other
								   // node is marked when its token is among the given epic tokens.
								   // InScope checks whether the current scope context contains the
								   // node's Scope after Helper.ToOid converts it.
								   InJeopardy = epicsInJeopardy.Contains(dv.OidToken) || dv.InJeopardy,
								   InScope = _contextManager.ScopeContext.Contains(Helper.ToOid(dv.Scope))
							   })
				.ToList();

			return filteredDepClone;
		}

		public IEnumerable<DependencyGraphNode> FilterPrimaryNodes(IEnumerable<DependencyGraphNode> items)
		{
			// The input is reused when it is already a list, so the passes below work on one
			// materialised sequence.
			var itemsList = items as IList<DependencyGraphNode> ?? items.ToList();
			var primaryNodesToKeep = itemsList
								   .Where(dpwi => dpwi.children.Any())
								   .Select(d => d.OidToken)
								   .ToList();
			// The token of every child is added. For example, if A has child B, both A and B are
			// kept, while a lone childless C is dropped.
			itemsList.ForEach(d => d.children.ForEach(c => { primaryNodesToKeep.Add(c.OidToken); }));

			return itemsList.Where(fn => primaryNodesToKeep
						.Contains(fn.OidToken));
		}

		public IEnumerable<string> GetEpicsInJeopardy(IEnumerable<PrimaryWorkitem> items)
		{
			// Returns the first tracked epic token of each in-jeopardy workitem. Several workitems
			// under the same epic give that token more than once.
			var lockedItems = items as IList<PrimaryWorkitem> ?? items.ToList();
			return lockedItems
				.Where(dv => dv.CategoryFilteredTrackedEpic.Any())
				.Where(pwi => pwi.InJeopardy && pwi.CategoryFilteredTrackedEpic.Any())
				.Select(pwi => pwi.CategoryFilteredTrackedEpic.First().OidToken)
				.ToList();
		}
	}
}
