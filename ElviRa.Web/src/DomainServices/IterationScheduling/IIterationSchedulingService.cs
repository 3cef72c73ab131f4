/*
 * Drives iteration scheduling. It provides summary figures per timebox for a team, moves a
 * workitem to another timebox or team, and builds bucket views, planning stats and per team and
 * timebox targets. The SummaryInfo alias binds that name to the iteration scheduling model,
 * whatever other namespaces are imported.
 */
namespace ElviRa.Web.DomainServices.IterationScheduling {
    using System;
    using System.Collections.Generic;
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.IterationScheduling;
    using SummaryInfo = ElviRa.Web.Models.IterationScheduling.SummaryInfo;

    public interface IIterationSchedulingService {
        SummaryInfo GetSummaryBits(string oid, string team, bool isCurrent);
        /// <summary>
        /// The batch overload takes many timebox oids and the current iteration as a string, in
        /// place of the single-timebox bool.
        /// </summary>
        IList<SummaryInfo> GetSummaryBits(IEnumerable<string> timeboxOids, string team, string currentIteration);

        string GetCurrentIterationFromList(IEnumerable<string> oids);

        /// <summary>
        /// Both transfer methods return a list of scheduling workitems; the second also sets the
        /// target team.
        /// </summary>
        IList<IterationSchedulingWorkitem> TransferAssetToTimebox(string workitemOidToken, string targetTimeboxOidToken);

        IList<IterationSchedulingWorkitem> TransferAssetToTimeboxAndTeam(string workitemOidToken, string targetTimeboxOidToken, string targetTeamOidToken);

        BucketViewModel GetBucket(string timebox, string team);

        IEnumerable<string> GetBucketList(string scope, bool showCLosed = false);

        IEnumerable<TimeboxWithTeamsData> GetTimeboxsAndTeamsList(string timebox);

        /// <summary>
        /// Team is optional, so stats can be asked for by timebox alone; each value is a nullable
        /// double under a string key.
        /// </summary>
        IDictionary<string, double?> GetPlanningStats(string timebox, string team = null);

        string GetCurrentScheduleName();
        bool ShowClosed { get; set; }

        double GetTarget(string team, string timebox);
        /// <summary>
        /// The argument order differs from GetTarget: the target value comes first, then timebox,
        /// then an optional team.
        /// </summary>
        void SetTarget(double target, string timebox, string team = null);
        double GetTargetEstimate(string teamOidToken, string timeboxOidToken, DateTime timeboxBeginDate, DateTime timeboxEndDate, double? timeboxTargetEstimate);
    }
}
