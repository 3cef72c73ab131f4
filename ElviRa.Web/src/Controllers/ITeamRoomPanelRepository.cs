/*
 * Lists team room panel definitions, returns a string-to-bool dictionary of panel instances for a
 * room, and installs or uninstalls a panel type in a room.
 */
using System.Collections.Generic;
using ElviRa.Web.Models.TeamRoom;

namespace ElviRa.Web.Controllers;

public interface ITeamRoomPanelRepository
{
    IEnumerable<TeamRoomPanelDefinition> GetPanelDefinitions();
    IDictionary<string, bool> GetPanelInstancesByRoom(string roomContext);
    void Uninstall(string roomOid, string type);
    void Install(string roomOid, string type);
}
