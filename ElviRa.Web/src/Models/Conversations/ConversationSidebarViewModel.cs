/*
 * JSON payload for the conversation sidebar, with keys fixed by JsonProperty so the client sees
 * the camelCase names given. The caller sets most values; two are derived. showSpacesBrowser is
 * the inverse of disableOptions, and maxUploadBytes is copied from Global.MaxUploadBytes when the
 * object is constructed.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using ElviRa.Web.Controllers;

namespace ElviRa.Web.Models.Conversations {
    public class ConversationSidebarViewModel {
        [JsonProperty("followedMembers")]
        public IEnumerable<FollowedMemberViewModel> FollowedMembers { get; set; }

        [JsonProperty("strings")]
        public IDictionary<string, string> Strings { get; set; }

        [JsonProperty("urls")]
        public IDictionary<string, string> Urls { get; set; }

        [JsonProperty("disableOptions")]
        public bool DisableOptions { get; set; }

        [JsonProperty("spaces")]
        public IEnumerable<ExpressionSpaceViewModel> Spaces { get; set; }

        [JsonProperty("showSpacesBrowser")]
        public bool ShowSpacesBrowser {
            // Example: DisableOptions true gives showSpacesBrowser false, and false gives true.
            get { return !DisableOptions; }
        }

        [JsonProperty("conversationsEnabled")]
        public bool ConversationsEnabled { get; set; }

        [JsonProperty("conversationsHiddenEnabled")]
        public bool ConversationsHiddenEnabled { get; set; }

        [JsonProperty("conversationsHidden")]
        public bool ConversationsHidden { get; set; }

        [JsonProperty("teamRooms")]
        public IEnumerable<ExpressionTeamRoomViewModel> TeamRooms { get; set; }

        [JsonProperty("showTeamRoomBrowser")]
        public bool ShowTeamRoomBrowser { get; set; }

        [JsonProperty("planningRooms")]
        public IEnumerable<ExpressionPlanningRoomViewModel> PlanningRooms { get; set; }

        [JsonProperty("showPlanningRoomBrowser")]
        public bool ShowPlanningRoomBrowser { get; set; }

        [JsonProperty("currentSpeaker")]
        public ConversationSpeakerViewModel ConversationSpeaker { get; set; }

        [JsonProperty("concept")]
        public string Concept { get; set; }

        [JsonProperty("maxUploadBytes")]
        public int MaxUploadBytes { get; } = Global.MaxUploadBytes;
    }
}
