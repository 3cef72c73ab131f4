/*
 * Team room panel API: list available or installed panels, and install or uninstall by type
 * string.
 */
using System.Collections.Generic;

namespace ElviRa.Web.DomainServices {
	public interface ITeamRoomPanelApiService {
		IEnumerable<TeamRoomPanelModel> GetAvailablePanels();
		IEnumerable<TeamRoomPanelModel> GetInstalledPanels(string roomToken);
		TeamRoomPanelModel Install(string roomToken, string type);
		void Uninstall(string roomToken, string type);
	}
}
