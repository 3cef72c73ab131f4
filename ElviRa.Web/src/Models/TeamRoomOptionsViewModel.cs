/*
 * Holds a team room's view options: its active panels, participant filter, story-edit right and
 * header state.
 */
using ElviRa.Retrieval;
using System.Collections;

namespace ElviRa.Web.Models {
    public class TeamRoomOptionsViewModel {
        public IEnumerable activePanels { get; set; }
        public string activeParticipantFilter { get; set; }
        public bool canEditStories { get; set; }
        public bool isHeaderExpanded { get; set; }
    }
}
