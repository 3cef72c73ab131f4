/*
 * Builds and runs mapping-builder queries for the project dependency views, limited to the context
 * manager's current scope. The name lookups fetch one record by token and return its name, and the
 * category and team lookups return scope-filtered lists. GetDependencies and GetEpicDependencies
 * build the base dependency queries. The public methods add category and strategic theme filter
 * context to them before retrieving.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.Models;
using static ElviRa.Web.Models.NavigationFilterViewModel;
using ElviRa.Web.Models.Visualization.Dependencies;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.DomainServices.ProjectDependencies
{
	public class ProjectDependenciesQueryService : IProjectDependenciesQueryService
	{
		private readonly IMappingBuilder _query;
		private readonly IContextManager _contextManager;

		public ProjectDependenciesQueryService(IMappingBuilder query, IContextManager contextManager)
		{
			_query = query;
			_contextManager = contextManager;
		}

		public string GetProjectName(string oidToken)
		{
			var project = _query.For<ProjectDto>().Retrieve(oidToken);
			return project.Name;
		}

		public string GetProgramName(string programFilter)
		{
			var program = _query.For<Program>().Retrieve(programFilter);
			return program.Name;
		}

		public string GetScheduleName(string scheduleFilter)
		{
			var schedule = _query.For<Schedule>().Retrieve(scheduleFilter);
			return schedule.Name;
		}

		public string GetEpicName(string epicOidToken)
		{
			var epic = _query.For<EpicDTOWithChildren>().Retrieve(epicOidToken);
			return epic.name;
		}

		public object GetEpicCategories()
		{
			var categories = _query.For<EpicCategoryForFiltering>()
								   .Where("SelectedInSchemes.Scopes", _contextManager.ScopeContext)
								   .WhereNotClosed()
								   .OrderBy("Order")
								   .Retrieve();
			return categories;
		}

		public object GetTeams()
		{
			var teamObjects =
				_query.For<MemberTeams>()
					  .Where("Scope", _contextManager.ScopeContext)
					  .Retrieve()
					  .SelectMany(x => x.Teams)
					  .DistinctOn(x => x.OidToken);

			return teamObjects;
		}

		/// <summary>
		/// An empty or null category adds no category context. The Oid.Null token sets only
		/// $NullCategory. Any other token sets both $Category and $NullCategory.
		/// </summary>
		public IList<PrimaryWorkitem> GetPWIForEpicDependenciesByCategory(string category)
		{
			var query = GetDependencies<PrimaryWorkitem>();
			if (!string.IsNullOrEmpty(category))
			{
				if (category != Oid.Null.Token)
				{
					query = query.WithFilterContext("$Category", category);
				}

				query = query.WithFilterContext("$NullCategory", Oid.Null.Token);
			}
			// The strategic theme context is supplied only when the user has selected a theme.
			if (!_contextManager.UserSelectedStrategicTheme.IsNull)
			{
				query = query.WithFilterContext("$DefaultStrategicTheme", _contextManager.UserSelectedStrategicTheme.Token);
			}
			var pwis = query.Retrieve();
			return pwis.ToList();
		}

		/// <summary>
		/// Applies the same category and theme context as the workitem query, but on the epic-level
		/// base query.
		/// </summary>
		public IList<EpicDTOWithChildren> GetEpicsForEpicDependenciesByCategory(string category)
		{
			var query = GetEpicDependencies<EpicDTOWithChildren>();
			if (!string.IsNullOrEmpty(category))
			{
				if (category != Oid.Null.Token)
				{
					query = query.WithFilterContext("$Category", category);
				}

				query = query.WithFilterContext("$NullCategory", Oid.Null.Token);
			}
			if (!_contextManager.UserSelectedStrategicTheme.IsNull)
			{
				query = query.WithFilterContext("$DefaultStrategicTheme", _contextManager.UserSelectedStrategicTheme.Token);
			}
			var pwis = query.Retrieve();
			return pwis.ToList();
		}

		/// <summary>
		/// Base query: open items that either are in scope or have an open dependency or dependant
		/// in scope. They must also have at least one open dependency or dependant. The query also
		/// receives $Scope as filter context.
		/// </summary>
		private IMapping<T> GetDependencies<T>() where T : DTO, new()
		{
			return _query.For<T>()
						 .WithFilterContext("$Scope", _contextManager.ScopeContext)
						 .WhereNotClosed()
						 .Where(filter => filter.Or()
												.Where("Scope", _contextManager.ScopeContext)
												.OrWhere("Dependencies[AssetState!='Closed'].Scope", _contextManager.ScopeContext)
												.OrWhere("Dependants[AssetState!='Closed'].Scope", _contextManager.ScopeContext))
						 .Where(filter => filter.Or()
												.WhereExists("Dependencies[AssetState!='Closed']")
												.OrWhereExists("Dependants[AssetState!='Closed']"));
		}

		/// <summary>
		/// Epic-level base query: open items in scope whose epic category matches $Category or
		/// $NullCategory. It excludes items with a SuperAndUp epic that meets the scope, strategic
		/// theme and category conditions. It requires an open dependency or dependant in scope that
		/// carries the selected strategic theme.
		/// </summary>
		private IMapping<T> GetEpicDependencies<T>() where T : DTO, new()
		{
			return _query.For<T>()
						 .WithFilterContext("$Scope", _contextManager.ScopeContext)
						 .WhereNotClosed()
						 .Filter2Token("(Epic.Category=$Category|Epic.Category=$NullCategory)")
						 .Where("Scope", _contextManager.ScopeContext)
						 .WhereNotExists("SuperAndUp:Epic[Scope=$Scope;StrategicThemes=$DefaultStrategicTheme;(Category=$Category|Category=$NullCategory)]")
						 .Where(filter => filter.Or()
												.WhereExists("Dependencies[Scope=$Scope;StrategicThemes=$DefaultStrategicTheme;AssetState!='Closed']")
												.OrWhereExists("Dependants[Scope=$Scope;StrategicThemes=$DefaultStrategicTheme;AssetState!='Closed']"));
		}


		/// <summary>
		/// Runs the shared base query without any category or theme context.
		/// </summary>
		public IList<VisualProjectPrimaryWorkitemDependencyNode> GetDependenciesForScope()
		{
			var dependenciesQuery = GetDependencies<VisualProjectPrimaryWorkitemDependencyNode>();
			return dependenciesQuery.Retrieve();
		}

		public IList<VisualProjectPrimaryWorkitemDependencyNode> GetDecendentDependenciesForEpic(Oid epicOid)
		{
			// Returns open items under the epic through SuperAndUp, or linked by an open
			// dependency or dependant under it, that have at least one open dependency or
			// dependant.
			return _query.For<VisualProjectPrimaryWorkitemDependencyNode>()
				.WithFilterContext("$Epic", epicOid)
				.WhereNotClosed()
				.Where(filter => filter.Or()
					.Where("SuperAndUp", epicOid)
					.OrWhere("Dependencies[AssetState!='Closed'].SuperAndUp", epicOid)
					.OrWhere("Dependants[AssetState!='Closed'].SuperAndUp", epicOid))
						 .Where(filter => filter.Or()
											.WhereExists("Dependencies[AssetState!='Closed']")
											.OrWhereExists("Dependants[AssetState!='Closed']"))
							.Retrieve();
		}
	}
}
