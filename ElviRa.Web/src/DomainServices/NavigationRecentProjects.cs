/*
 * Keeps a user's recent navigation filters (a project, schedule, program and two flags) in user
 * settings. It creates filters, stamps and saves them, and turns the stored ones into view models.
 * ConvertToViewModels runs one batched query per related kind over all stored filters and keys
 * each result by oid. It then drops filters whose references were not found and orders the rest
 * newest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.EntityStorage;
using ElviRa.Retrieval;
using ElviRa.Web.Models;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.DomainServices
{
    public class NavigationRecentProjects
    {
        private readonly IUserSettingsService _userSettings;
        private readonly IMappingBuilder _mappingBuilder;
        
        public NavigationRecentProjects(IUserSettingsService userSettings, IMappingBuilder mappingBuilder)
        {
            _userSettings = userSettings;
            _mappingBuilder = mappingBuilder;
        }

        public void Add(NavigationFilter filter)
        {
            // Created is set in UTC at save time and is the sort key in ConvertToViewModels, so
            // the most recently saved filter comes first.
            filter.Created = DateTime.UtcNow;
            _userSettings.SaveRecentFilter(filter);
        }

        public NavigationFilter CreateNavigationFilter(string project, bool singleLevel, string schedule, string program, bool showClosed) {
            var filter = _userSettings.CreateRecentFilter();

            // Null arguments become empty strings. ConvertToViewModels treats an empty program or
            // schedule token as "none" instead of a missing reference.
            filter.ProjectOidToken = project ?? "";
            filter.ScheduleOidToken = schedule ?? "";
            filter.ProgramOidToken = program ?? "";
            filter.SingleLevelProject = singleLevel;
            filter.IncludeClosedProject = showClosed;

            return filter;
        }

        public IEnumerable<NavigationFilterViewModel> ConvertToViewModels()
        {
            var recentFilters = _userSettings.RecentFilters;
            // Only the program query calls ConsiderDeleted; the project and schedule queries do
            // not.
            var programs = (_mappingBuilder.For<Program>().ConsiderDeleted()
                .Where("ID", recentFilters.Select(filter => Oid.FromToken(filter.ProgramOidToken, Global.MetaModel)).ToArray()))
                .Retrieve()
                .ToDictionary(program => program.Oid);
            // Null project oids are excluded from the query; the null oid is given its own entry
            // below instead.
            var projects = (_mappingBuilder.For<NavigationFilterViewModel.ProjectDto>()
                .Where(
                    "ID",
                    recentFilters
                        .Select(filter => Oid.FromToken(filter.ProjectOidToken, Global.MetaModel))
                        .Where(oid => !oid.IsNull)
                        .ToArray()))
                .Retrieve().ToDictionary(project => project.Oid.Token);
            // This placeholder project lets filters whose project token is the null oid's token
            // pass the ContainsKey check. The matching null-oid entries added to paths and
            // ancestor lists keep the indexers in the projection from throwing for those filters.
            projects.Add(Oid.Null.Token, new NavigationFilterViewModel.ProjectDto() { Oid = Oid.Null });
            var schedules = (_mappingBuilder.For<Schedule>()
                .Where("ID", recentFilters.Select(filter => Oid.FromToken(filter.ScheduleOidToken, Global.MetaModel)).ToArray()))
                .Retrieve()
                .ToDictionary(schedule => schedule.Oid);
            // Paths and ancestor-closed lists come from two separate queries with the same id
            // list.
            var paths = (_mappingBuilder.For<ProjectFindResult>()
                .Where("ID", recentFilters.Select(filter => Oid.FromToken(filter.ProjectOidToken, Global.MetaModel)).ToArray()))
                .Retrieve().ToDictionary(project => project.Oid, project => project.path);
            paths.Add(Oid.Null.Token, string.Empty);
            var eachAncestorIsCloseds = (_mappingBuilder.For<ProjectFindResult>()
                .Where("ID", recentFilters.Select(filter => Oid.FromToken(filter.ProjectOidToken, Global.MetaModel)).ToArray()))
                .Retrieve().ToDictionary(project => project.Oid, project => project.eachAncestorIsClosed);
            eachAncestorIsCloseds.Add(Oid.Null.Token, new List<object>());

            // A filter is kept only when its project was found and its program and schedule are
            // each empty or found. Example: a filter whose schedule is missing from the schedule
            // results is dropped, not shown without a schedule.
            return recentFilters
                .Where(filter => projects.ContainsKey(filter.ProjectOidToken) && (
                    string.IsNullOrEmpty(filter.ProgramOidToken) ||
                    programs.ContainsKey(
                        filter.ProgramOidToken)) && (string.IsNullOrEmpty(filter.ScheduleOidToken) ||
                                                     schedules.ContainsKey(filter.ScheduleOidToken)))
                .Select(r => new NavigationFilterViewModel
                        { Program = string.IsNullOrEmpty(r.ProgramOidToken) ? null : programs[r.ProgramOidToken],
                            Project = projects[r.ProjectOidToken],
                            Schedule = string.IsNullOrEmpty(r.ScheduleOidToken) ? null : schedules[r.ScheduleOidToken],
                            SingleLevelProject = r.SingleLevelProject,
                            ClosedProjects = r.IncludeClosedProject,
                            Created = r.Created,
                            Path = paths[r.ProjectOidToken],
                            EachAncestorIsClosed = eachAncestorIsCloseds[r.ProjectOidToken]
                        })
                .OrderByDescending(a => a.Created);
        }
    }
}
