/*
 * Presents a timebox's team-less work as one more scheduling row. It is fed from a current and a
 * historical timebox record and a localizer that supplies its display name. The lock state and
 * planned-versus-completed follow the same rules as ScheduledTeamWorkAdapter.
 */
using System;

using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.IterationScheduling
{
    public class UnscheduledTeamWorkAdapter : ITeamWorkAdapter
    {
        public UnscheduledTeamWorkAdapter(TeamTimeboxIterationSchedulingDto timeboxDto, 
            TeamTimeboxIterationSchedulingDto historicalTimeboxDto,
            ElviRa.Web.Util.ILocalizer localizer)
        {
            PrimaryWorkItemClosedEstimate = timeboxDto.UnscheduledPrimaryWorkItemClosedEstimate;
            // Planned work comes from the historical timebox, which must not be null because it is
            // dereferenced directly. Unlike the scheduled adapter, a null sum stays null here.
            PlannedEstimate = historicalTimeboxDto.CurrentScopeUnscheduledPrimaryWorkItemTotalEstimate; 
            TimeboxBeginDate = timeboxDto.BeginDate;
            TimeboxEndDate = timeboxDto.EndDate;
            TimeboxOid = timeboxDto.OidToken;
            Name = localizer.Resolve("ScheduleBucket'Team'Unscheduled");
            // Lock date: one day after the timebox begins, or one day after it was created if it
            // was created later.
            var lockDate = timeboxDto.BeginDate.AddDays(1);
            if (lockDate < timeboxDto.CreateDate)
            {
                lockDate = timeboxDto.CreateDate.AddDays(1);
            }

            IsLocked = lockDate < Global.MetaModel.LocalNow;
        }

        public string Name { get; private set; }
        public bool IsClosed => false;
        /// <summary>
        /// Constant token, so every instance reports the same id and is never closed.
        /// </summary>
        public string OidToken => "NULL";
        public bool IsLocked { get; }

        public double? PrimaryWorkItemClosedEstimate { get; private set; }

        public DateTime TimeboxBeginDate { get; private set; }
        public DateTime TimeboxEndDate { get; private set; }

        public string TimeboxOid { get; private set; }

        public double? PlannedEstimate { get; private set; }

        /// <summary>
        /// For example, 6 closed and 4 planned give 2. If planned is null the difference is null
        /// and becomes 0, and a null closed estimate gives null.
        /// </summary>
        public double? PlannedVsCompleted => PrimaryWorkItemClosedEstimate.HasValue ? PrimaryWorkItemClosedEstimate - PlannedEstimate ?? 0 : null;
    }
}
