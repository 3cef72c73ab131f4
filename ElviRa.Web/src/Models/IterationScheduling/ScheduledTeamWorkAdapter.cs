/*
 * Adapts a team's current and historical scheduling data, plus its timebox, into the
 * ITeamWorkAdapter shape. The constructor copies values across, decides whether the timebox is
 * locked from its dates, and the planned-versus-completed figure is derived on each read.
 */
using System;

using ElviRa.Web.Persistence;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.Models.IterationScheduling
{
    public class ScheduledTeamWorkAdapter : ITeamWorkAdapter
    {
        public ScheduledTeamWorkAdapter(TeamIterationSchedulingDto currentTeamDto, 
            TeamIterationSchedulingDto historicalTeamDto,
            TeamTimeboxIterationSchedulingDto timeboxDto)
        {
            // Keeps only the momentless form of the team's token, so the id carries no moment.
            OidToken = currentTeamDto.OidToken.ToOid().Momentless.Token;
            Name = currentTeamDto.Name;
            IsClosed = currentTeamDto.IsClosed;
            PrimaryWorkItemClosedEstimate = currentTeamDto.PrimaryWorkItemClosedEstimate;
            TimeboxBeginDate = timeboxDto.BeginDate;
            TimeboxEndDate = timeboxDto.EndDate;
            TimeboxOid = timeboxDto.OidToken;
            // A missing historical record counts as zero planned work, so PlannedEstimate is never
            // null here.
            PlannedEstimate = historicalTeamDto?.PrimaryWorkItemEstimate ?? 0;

            // Locking begins one day after the timebox starts, or one day after it was created if
            // that is later; for example, beginning on day 1 and created on day 5 gives a lock
            // date of day 6.
            var lockDate = timeboxDto.BeginDate.AddDays(1);
            if (lockDate < timeboxDto.CreateDate)
            {
                lockDate = timeboxDto.CreateDate.AddDays(1);
            }

            // The check uses the metamodel's local clock at construction, so a built adapter keeps
            // that lock state.
            IsLocked = lockDate < Global.MetaModel.LocalNow;
        }

        public string Name { get; private set; }
        public bool IsClosed { get; private set; }
        public bool IsLocked { get; }
        public double? PrimaryWorkItemClosedEstimate { get; private set; }
        public double? PlannedEstimate { get; private set; }

        /// <summary>
        /// Null while there is no closed estimate; otherwise closed minus planned, for example 8
        /// closed and 5 planned give 3.
        /// </summary>
        public double? PlannedVsCompleted => PrimaryWorkItemClosedEstimate.HasValue ? PrimaryWorkItemClosedEstimate - PlannedEstimate ?? 0 : null;


        public DateTime TimeboxBeginDate { get; private set; }
        public DateTime TimeboxEndDate { get; private set; }

        public string TimeboxOid { get; private set; }
        public double MaxEstimate { get; private set; }
        public string OidToken { get; private set; }
    }
}
