/*
 * Looks up a plugin instance by team room token.
 */
namespace ElviRa.Web.Models.TeamRoom {
    public interface IProvideTeamRoomWebPanel {
        PluginInstance GetByTeamRoomOid(string teamRoomOidToken);
    }
}
