/*
 * Planning room contract built on the generic room service. It covers deletion, participants,
 * visit tracking, configuration, panels by room id and panel Guid, per-member active panels,
 * ordering, epic types and panel scopes.
 */
using System;
using System.Collections.Generic;
using ElviRa.Web.Config;
using ElviRa.Web.Models;
using ElviRa.Web.Panels;

namespace ElviRa.Web.DomainServices {
	/// <summary>
	/// Inherits every IRoomService member, with T fixed to PlanningRoomDTO.
	/// </summary>
	public interface IPlanningRoomService : IRoomService<PlanningRoomDTO> {
		void Delete(Oid teamroomOid);
		IList<RoomMember> GetParticipantsList(string oidToken);
		int Visit();
		bool CheckForFirstVisit();
		PlanningRoomConfig GetRoomConfiguration(string id);
		PanelInstance InstallPanel(string roomId, string panelType);
		void UninstallPanel(string roomId, Guid panelId);
		PanelInstance GetPanel(string roomId, Guid panelId);
		/// <summary>
		/// Active panels are kept per member and keyed by an integer member id rather than an Oid.
		/// </summary>
		IEnumerable<string> GetActivePanels(string roomId, int memberId);
		void SetUserActivePanels(string roomId, int memberId, IEnumerable<string> activePanels);
		Perspective PanelPerspective(string roomId, Guid panelId);
		IEnumerable<IPanelType> GetAvailablePanels(string roomId);
		IEnumerable<PanelInstance> GetInstalledPanels(string roomId);
		IPanelType GetPanelType(string roomId, string panelType);
		/// <summary>
		/// The order comes as a string array for the room id.
		/// </summary>
		void SetPanelOrder(string id, string[] order);
		bool GetHeaderExpandedFilter();
		IList<EpicCategory> LoadEpicTypes(string project);
		/// <summary>
		/// Takes the whole panel configuration in one call, including perspective and the
		/// single-level flag.
		/// </summary>
		PanelInstance Update(string roomId, Guid panelId, string title, string url, string epicType, bool useRoomDefaults, Perspective perspective, bool isSingleLevel);
		/// <summary>
		/// Takes the same settings as Update except isSingleLevel, with the panel type in place of
		/// the panel id.
		/// </summary>
		void ValidatePanelConfiguration(string roomId, string type, string title, string url, bool useRoomDefaults, string epicType, Perspective perspective);
		OidCollection GetPanelScopes(string roomId, string panelId);
	}
}
