/*
 * Generic room contract, covariant in its DTO type, plus a scheme service. Rooms load programs,
 * schedules, scopes and strategic themes, list participants, rooms and active panels, and assign
 * mascots. Schemes branch, clear, report whether they are enabled, and give status lists.
 */
using System.Collections;
using System.Collections.Generic;
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices {
	/// <summary>
	/// out T is allowed because T appears only in return positions; new() requires a parameterless
	/// DTO constructor.
	/// </summary>
	public interface IRoomService<out T> where T : RoomDTO, new() {
		Program LoadProgram(string project, bool showClosed, string program);
		IList<Program> LoadPrograms(string project, bool showClosed);
		Schedule LoadSchedule(string project, bool showClosed, string schedule);
		IList<Schedule> LoadSchedules(string project, bool showClosed);
		IList<Scope> LoadScopes(string project, string schedule, string program);
		Scope LoadScope(string project);
        IList<StrategicTheme> LoadStrategicThemes(string strategicTheme, bool showClosed);
		IList<RoomMember> GetParticipantsList();

        /// <summary>
        /// limit is a nullable int that defaults to null, so callers may leave it out.
        /// </summary>
        IReadOnlyList<T> GetMyRooms(int? limit = null);
        IReadOnlyList<T> GetAllRooms();
        T GetRoom(string oidToken);

        /// <summary>
        /// Returns a non-generic IEnumerable, while SetActivePanels takes strings.
        /// </summary>
        IEnumerable GetActivePanels();
		void SetActivePanels(IEnumerable<string> activePanels);

		void AssignMascot(Oid roomOid, string imageOidToken);
		string GetCustomerNameFromOid(string defaultCustomerOid);
	}

	public interface ISchemeService {
		void BranchScheme(string scopeOidToken, string schemeOid);
		void ClearScheme(string scopeOidToken);
		bool IsEnabled();
		AssetList GetContextStatusList(OidCollection scopeContext, Oid team);
		void ClearSchemesOrphanCustomFields(string assetType, string name);
	}
}
