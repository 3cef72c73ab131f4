/*
 * Drives release scheduling. It provides summary figures per scope, moves stories, defects or
 * epics to another scope, team or goal, and gathers an epic's workitems into a scope or team. It
 * also finds orphans and builds bucket and performance views. Read-only flags report whether
 * teams, goals and epics are enabled.
 */
namespace ElviRa.Web.DomainServices.ReleaseScheduling {
    using System.Collections.Generic;
    using ElviRa.Web.DomainServices;
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.ReleasePlanning;

    public interface IReleaseSchedulingService {

        bool IsFirstView { get; set; }

        /// <summary>
        /// This applies only to the 2 bar model.
        /// </summary>
        bool AreTeamsEnabled { get; }

        bool AreGoalsEnabled { get; }
        bool AreEpicsEnabled { get; }

        SummaryInfo GetSummaryBits(string oid);

        /// <summary>
        /// The batch overload takes many project oids and returns one summary per call in a list.
        /// </summary>
        IList<SummaryInfo> GetSummaryBits(IEnumerable<string> projectOids);

        ReleaseSchedulingDetailsDto GetSummaryDetails(string token);

        /// <summary>
        /// The scope transfer takes two strings, while the team and goal variants take a model
        /// object; each returns a list of workitems.
        /// </summary>
        List<ReleaseSchedulingWorkitem> TransferAssetToScope(string storyOrDefectOrEpicOidToken, string targetScope);

        List<ReleaseSchedulingWorkitem> TransferAssetToScopeAndTeam(Models.ReleaseScheduling.TransferToScopeAndTeamModel model);

        List<ReleaseSchedulingWorkitem> TransferAssetToScopeAndGoal(Models.ReleaseScheduling.TransferToScopeAndGoalModel model);

        /// <summary>
        /// The Unite methods act on an epic and return nothing; the scope-and-team variant sets
        /// both targets in one call.
        /// </summary>
        void UniteWorkitemsToScope(string epic, string scope);

        void UniteWorkitemsToTeam(string epic, string team);

        void UniteWorkitemsToScopeAndTeam(string epic, string scope, string team);

        /// <summary>
        /// Orphan lookups are per epic; the team variant returns a type that also carries teams.
        /// </summary>
        ReleaseSchedulingMovingWorkitems GetOrphansForScope(string epic);

        ReleaseSchedulingMovingWorkitemsWithTeams GetOrphansForScopeAndTeam(string epic);

        BucketViewModel GetBucket(string scope);

        IEnumerable<string> GetBucketList(string scope);

        void SetRelativeProgressBarSizes(IEnumerable<SummaryInfo> summaryInfos);

        string GetNextPlanningLevelName(Oid planningLevel);

        IEnumerable<ScopeWithTeams> GetScopesAndTeamsList(string scope);

        ScopeTeamPerformance GetScopeTeamPerformance(string scope, string team);
    }
}
