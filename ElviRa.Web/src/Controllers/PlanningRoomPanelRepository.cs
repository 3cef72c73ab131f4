using System;
using ElviRa.Web.Models.TeamRoom;

namespace ElviRa.Web.Controllers
{
    /// <summary>
    /// Panels of a planning room are plugin instances kept per room oid, the same store the team
    /// room plugins use.
    /// </summary>
    public partial class PlanningRoomPanelRepository : IPlanningRoomPanelRepository
    {
        private readonly ITeamRoomPluginRepository _plugins;

        public PlanningRoomPanelRepository(ITeamRoomPluginRepository plugins)
        {
            _plugins = plugins;
        }

        public bool Add(string roomOid, PluginInstance plugin)
        {
            return _plugins.Install(roomOid, plugin);
        }

        public void Edit(string roomOid, Guid instanceid, PluginInstance plugin)
        {
            _plugins.Configure(roomOid, instanceid, plugin);
        }

        public void Remove(string roomOid, Guid instanceid)
        {
            _plugins.Uninstall(roomOid, instanceid);
        }
    }
}
