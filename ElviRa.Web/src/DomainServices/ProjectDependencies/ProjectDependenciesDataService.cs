/*
 * Builds lists of dependency-graph nodes for visualisation from the query service's results, by
 * category, by scope or below one epic. For epics, a node is made for each queried epic, and a
 * recursive walk fetches each dependency through the mapping builder. The walk shares one visited
 * list and one node list: an unseen epic gets a new node, and a seen one gets the dependant added
 * to its children. For other dependency types, grouping and pruning go to the dependency filter.
 * The scope path can prune a tree of work items by scope direction and by team.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.Models.Visualization.Dependencies;


namespace ElviRa.Web.DomainServices.ProjectDependencies
{
    public class ProjectDependenciesDataService : IProjectDependenciesDataService
    {
        private readonly IProjectDependenciesQueryService _dependenciesQueryService;
        private readonly IContextManager _contextManager;
        private readonly IProjectDependancyFilter _projectDependancyFilter;
        private readonly IMappingBuilder _mappingBuilder;


        public ProjectDependenciesDataService(IProjectDependenciesQueryService dependenciesQueryService,
            IContextManager contextManager, IProjectDependancyFilter projectDependancyFilter, IMappingBuilder mappingBuilder)
        {
            _dependenciesQueryService = dependenciesQueryService;
            _contextManager = contextManager;
            _projectDependancyFilter = projectDependancyFilter;
            _mappingBuilder = mappingBuilder;

        }

        public IEnumerable<DependencyGraphNode> GetEpicDependenciesForCategory(string category, string dependencyType)
        {
            // Any other value, including null, takes the primary-work-item path below.
            if (dependencyType == "Epics")
            {
                var epics = _dependenciesQueryService.GetEpicsForEpicDependenciesByCategory(category);
              
                // epicIds also serves as the visited list for the recursive walk, which appends to
                // it. Afterwards it holds every epic reached, and the roots filter relies on that.
                var epicIds = epics.Select(x => x.OidToken).ToList();
                var nodes = epics.Select(x => new DependencyGraphNode(x, x.Dependants)).ToList();

                foreach (var epic in epics)
                {
                    foreach (var dependency in epic.Dependencies)
                    {
                        AddDependenciesToEpicList(dependency, epic, epicIds, nodes);
                    }
                }

                // These are epics named as a dependency or dependant that still have no node. Each
                // gets a node with no children.
                var epicRoots = epics.SelectMany(x => x.Dependencies.Concat(x.Dependants)).DistinctOn(x => x.OidToken)
                    .Where(x => !epicIds.Contains(x.OidToken));

                foreach (var epicRoot in epicRoots)
                {
                    // have to create the model for these guys.
                    nodes.Add(new DependencyGraphNode(epicRoot, new List<IDependancyGraphChildNode>()));
                }

                return nodes;
            }

            var primaryWorkItems = _dependenciesQueryService.GetPWIForEpicDependenciesByCategory(category);
            var grouped = _projectDependancyFilter.GroupBy(primaryWorkItems).ToList();

            var epicsWithinJeopardy = _projectDependancyFilter.GetEpicsInJeopardy(primaryWorkItems);

            var filteredChildren = _projectDependancyFilter.FilterChildren(grouped, epicsWithinJeopardy);

            return _projectDependancyFilter.FilterPrimaryNodes(filteredChildren);
        }

        private void AddDependenciesToEpicList(EpicDTO dependency,
            EpicDTOWithChildren dependant, List<String> epicsVisited, List<DependencyGraphNode> nodes)
        {
            // The visited check stops the walk on cycles. For example, say A depends on B and B
            // depends on A. B is unseen, so it is fetched and gets a node with child A. Recursing
            // on B's dependency A finds A already seen, so B is appended to A's children.
            if (!epicsVisited.Contains(dependency.OidToken))
            {
                // The full epic is fetched by OidToken so that its own Dependencies can be walked.
                var bob = _mappingBuilder.For<EpicDTOWithChildren>()
                    .Where("ID", dependency.OidToken)
                        .Retrieve().First();
                nodes.Add(new DependencyGraphNode(bob, new List<IDependancyGraphChildNode>() { dependant }));
                epicsVisited.Add(dependency.OidToken);
                foreach (var dep in bob.Dependencies)
                {
                    AddDependenciesToEpicList(dep, bob, epicsVisited, nodes);
                }
            }
            else
            {
                var node = nodes.Find(x => x.OidToken == dependency.OidToken);
                // De-duplicating on OidToken keeps repeat visits from adding the same child twice.
                node.children = node.children.Append(dependant).DistinctOn(x => x.OidToken);
            }
        }

        public IEnumerable<DependencyGraphNode> GetDependenciesForScope(bool?upstreamOption = null, string teamOid = null)
        {
            var primaryWorkItems = _dependenciesQueryService.GetDependenciesForScope();

            // With neither filter set, every item is returned, keeping only those children that
            // are themselves among the items.
            if (!upstreamOption.HasValue && String.IsNullOrEmpty(teamOid))
            {
                return primaryWorkItems.Select(pwi => new DependencyGraphNode(pwi, pwi.children.Where(x => primaryWorkItems.Any(p => p.OidToken.Equals(x.OidToken))))
                {
                    InScope = _contextManager.ScopeContext.Contains(Helper.ToOid(pwi.Scope)),
                });
            }

            // Tree edges point to Dependants as children and Dependencies as parents, both keyed
            // by OidToken.
            var allNodes = new Tree<VisualProjectPrimaryWorkitemDependencyNode, string>()
            {
                IdFunc = x => x.OidToken,
                ChildrenFunc = x => x.Dependants.Select(c => c.OidToken).ToList(),
                ParentFunc = x => x.Dependencies.Select(p => p.OidToken).ToList()
            };

            allNodes.Build(primaryWorkItems.ToList());

            var nodesToKeep = allNodes.Nodes;
            if (upstreamOption.HasValue)
            {
                Func<Oid, bool> inScope = oid => _contextManager.ScopeContext.Contains(oid);

                // This keeps nodes that have dependants and whose in-scope state equals
                // upstreamOption. A node also needs either to appear in its own ParentsAndUp, or
                // to have none of its ParentsAndUp share that state. Each kept node is then
                // expanded with MeAndDown.
                var upstreamNodes = allNodes.Nodes.Where(x => x.Element.Dependants.Any()).Where(x => inScope(Helper.ToOid(x.Element.Scope)) == upstreamOption.Value)
                    .Where(x => x.ParentsAndUp().Contains(x) || x.ParentsAndUp().All(p => inScope(Helper.ToOid(p.Element.Scope)) != upstreamOption.Value));

                nodesToKeep = upstreamNodes.SelectMany(x => x.MeAndDown()).ToList();
            }

            if (!String.IsNullOrEmpty(teamOid))
            {
                // Starts from childless nodes and takes Closest nodes with the given team, then
                // MeAndUp. The intersection keeps the team filter from re-adding nodes the
                // upstream filter dropped.
                var teamNodes = nodesToKeep.Where(x => x.Children.IsEmpty()).SelectMany(x => x.Closest(n => n.Element.Team.Equals(teamOid)));
                nodesToKeep = teamNodes.SelectMany(x => x.MeAndUp()).Intersect(nodesToKeep).ToList();
            }


            // Drops kept nodes that have no parent or child in the kept set, so no isolated items
            // are drawn.
            nodesToKeep =
                nodesToKeep.Distinct()
                    .Where(
                        x => x.Parents.Any(p => nodesToKeep.Contains(p)) || x.Children.Any(c => nodesToKeep.Contains(c))).ToList();

            // Output follows the query order, and children are limited to the kept ids.
            return primaryWorkItems.Where(x => nodesToKeep.Any(n => n.Id.Equals(x.OidToken))).Select(x =>
                new DependencyGraphNode(x, x.children.Where(c => nodesToKeep.Any(n => n.Id.Equals(c.OidToken))))
                {
                    InScope = _contextManager.ScopeContext.Contains(Helper.ToOid(x.Scope)),
                });
        }

        public IEnumerable<DependencyGraphNode> GetDependenciesForEpic(string epic)
        {
            var decendents = _dependenciesQueryService.GetDecendentDependenciesForEpic(Helper.ToOid(epic));
            // This is evaluated lazily, so each child check below re-reads the descendant tokens.
            var oidsToKeep = decendents.Select(dv => dv.OidToken);


            return decendents.Select(dv => new DependencyGraphNode(dv, dv.children.Where(dvc => oidsToKeep.Any(k => k == dvc.OidToken)))
            {
                // Here InScope means the requested epic's token is among the item's Super tokens,
                // not membership of the scope context.
                InScope = dv.Super.Select(super => super.OidToken).Contains(epic)
            });
        }
    }
}
