/*
 * Lookup layer for dependency views. It resolves display names from tokens and filters, returns
 * categories and teams untyped, and fetches workitems, epics with children and dependency nodes.
 * PrimaryWorkitem is aliased to the visualization model type.
 */
using System.Collections.Generic;
using PrimaryWorkitem =  ElviRa.Web.Models.Visualization.Dependencies.PrimaryWorkitem;

namespace ElviRa.Web.DomainServices.ProjectDependencies {
	public interface IProjectDependenciesQueryService {
		string GetProjectName(string oidToken);
		string GetProgramName(string programFilter);
		string GetScheduleName(string scheduleFilter);
		string GetEpicName(string epicOidToken);
		object GetEpicCategories();
		object GetTeams();
		IList<PrimaryWorkitem> GetPWIForEpicDependenciesByCategory(string category);
		IList<Models.Visualization.Dependencies.EpicDTOWithChildren> GetEpicsForEpicDependenciesByCategory(string category);
		IList<Models.Visualization.Dependencies.VisualProjectPrimaryWorkitemDependencyNode> GetDependenciesForScope();
		/// <summary>
		/// Unlike the other lookups here, this one takes an Oid in place of a string token.
		/// </summary>
		IList<Models.Visualization.Dependencies.VisualProjectPrimaryWorkitemDependencyNode> GetDecendentDependenciesForEpic(Oid epicOid);
	}
}
