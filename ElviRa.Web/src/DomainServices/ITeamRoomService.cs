/*
 * Team room contract on the generic room service with TeamRoomDTO. It covers filter and header
 * flags, the current iteration, visits, Kanban and count reporting modes, asset assignment,
 * iterations, filter applicators, and release and value stream selection.
 */
using System.Collections;
using System.Collections.Generic;
using ElviRa.Domain;
using ElviRa.Web.Filters;
using ElviRa.Web.Models;
using ElviRa.Web.Models.TeamRoom;

namespace ElviRa.Web.DomainServices {
	public interface ITeamRoomService : IRoomService<TeamRoomDTO> {
		void Delete(Oid teamroomOid);
		Oid TeamFilterOid { get; }
		Oid CurrentIteration { get; }

		void SetCurrentIteration(string iterationOid);
		string GetActiveParticipantFilter();

		bool GetHeaderExpandedFilter();
		bool GetShowUnestimatedFilter();
		bool GetShowUnplannedFilter();
		bool GetShowForecastFilter();
		int Visit();
		bool CheckForFirstVisit();

		bool IsKanban { get; }

		bool ShowReportByWorkItemCount {get; }

        void AssignAsset( Workitem primaryWorkItem );

		/// <summary>
		/// This overload adds timebox, group id and relation strings to the plain assignment.
		/// </summary>
		void AssignAsset(Workitem primaryWorkItem, string timebox, string groupId, string relation);

        void UnassignAsset(IEnumerable<Workitem> primaryWorkItems);
	    IEnumerable<Iteration> GetAllIterations();
		IFilterApplicator GetFilterApplicator(string applicatorName);
		// Release and Value Streams
		Oid CurrentRelease { get; }
		/// <summary>
		/// Returns the releases for a value stream oid given as a string.
		/// </summary>
		IEnumerable<Release> GetReleases(string valueStreamOid);
		void SetSelectedRelease(IEnumerable<Release> releases);
		IList<ValueStream> LoadValueStreams();
	}
}
