/*
 * Produces dependency graph nodes for an epic category, for a scope, or for a single epic.
 */
using System.Collections.Generic;
using ElviRa.Web.Models.Visualization.Dependencies;

namespace ElviRa.Web.DomainServices.ProjectDependencies {
	public interface IProjectDependenciesDataService {
		IEnumerable<DependencyGraphNode> GetEpicDependenciesForCategory(string category, string dependencyType = "Epics");
		/// <summary>
		/// upstreamOption is a nullable bool defaulting to null, giving three states; team is
		/// optional.
		/// </summary>
		IEnumerable<DependencyGraphNode> GetDependenciesForScope(bool? upstreamOption = null, string team = null);
		IEnumerable<DependencyGraphNode> GetDependenciesForEpic(string epic);
	}
}
