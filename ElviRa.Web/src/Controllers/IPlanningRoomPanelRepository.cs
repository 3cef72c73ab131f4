/*
 * Adds, edits and removes plugin instances in a room addressed by an oid string; Add returns a
 * bool, while Edit and Remove select the instance by Guid.
 */
using ElviRa.Web.Models.TeamRoom;

namespace ElviRa.Web.Controllers;

public interface IPlanningRoomPanelRepository
{
    bool Add(string roomOid, PluginInstance plugin);
    void Edit(string roomOid, System.Guid instanceid, PluginInstance plugin);
    void Remove(string roomOid, System.Guid instanceid);
}
