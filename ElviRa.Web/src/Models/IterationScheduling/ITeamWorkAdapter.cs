/*
 * Iteration scheduling view of a team's work: name, token, closed and locked flags, nullable
 * estimate figures and timebox dates.
 */
using System;

namespace ElviRa.Web.Models.IterationScheduling
{
    public interface ITeamWorkAdapter
    {
        string Name { get; }
        bool IsClosed { get; }
        string OidToken { get; }
        bool IsLocked { get; }

        // SchedulingTeamRoomEstimateCapacity
        double? PrimaryWorkItemClosedEstimate { get; }
        double? PlannedEstimate { get; }
        double? PlannedVsCompleted {get;}
        DateTime TimeboxBeginDate { get; }
        DateTime TimeboxEndDate { get; }
        string TimeboxOid { get; }
    }
}
