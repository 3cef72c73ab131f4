/*
 * Plain settable description of a team room panel: its type, name, description, icon name and
 * whether it can be removed.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.TeamRoom {
    public class TeamRoomPanelDefinition {
        public string Type { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string IconName { get; set; }
        public bool IsRemovable { get; set; }
    }
}
