/*
 * Collects the data a team room page needs: its owners, edit rights and first-visit flag,
 * iterations and releases, options, summary, plugins, installed panels, and the Estimably server
 * settings.
 */
using System.Collections.Generic;
using ElviRa.Web.Models.Conversations;
using ElviRa.Web.Models.Room;

namespace ElviRa.Web.Models.TeamRoom {
    public class TeamRoomViewModel {
        public IEnumerable<RoomOwnerViewModel> ownerList;
        public bool canEditTeamRoom;
        public bool firstTime;
        public IEnumerable<TeamRoom.Iteration> allIterations;
        public IEnumerable<TeamRoom.Release> allReleases;
        public TeamRoomOptionsViewModel teamRoomOptions;
        public ConversationSpeakerViewModel conversationSpeaker;
        /// <summary>
        /// teamRoomSummary is the only property here; the others are public fields, which some
        /// serializers and binders treat differently.
        /// </summary>
        public TeamRoomSummaryViewModel teamRoomSummary { get; set; }
        public IEnumerable<PluginInstance> plugins;
        public IEnumerable<PluginDefinition> registeredPlugins;
        public IDictionary<string, bool> installedPanels;
        public string estimablyServerUrl;
        public bool hasEstimably;
    }
}
