/*
 * Carries the community sidebar state to the client as JSON. Collections, strings and urls are set
 * by the caller, while the browser flag, topic visibility and upload limit are computed from the
 * other members or from global settings.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ElviRa.Web.Models.CommunityOfPractice;

namespace ElviRa.Web.Models.Conversations {
    public class CommunitySidebarViewModel {
        [JsonProperty("communities")]
        public IEnumerable<Community> Communities { get; set; }

        [JsonProperty("showCommuntiesBrowser")]
        public bool ShowCommuntiesBrowser => Communities.Any();

        [JsonProperty("topics")]
        public IEnumerable<Topic> Topics { get; set; }

        [JsonProperty("conversationSpeaker")]
        public ConversationSpeakerViewModel ConversationSpeaker { get; set; }

        [JsonProperty("room")]
        public string Room { get; set; }
        [JsonProperty("concept")]
        public string Concept { get; set; }

        [JsonProperty("strings")]
        public IDictionary<string, string> Strings { get; set; }

        [JsonProperty("urls")]
        public IDictionary<string, string> Urls { get; set; }

        [JsonProperty("disableOptions")]
        public bool DisableOptions { get; set; }

        [JsonProperty("topicsVisible")]
        public bool TopicsVisible => Concept != null || Room != null;

        [JsonProperty("maxUploadBytes")]
        public int MaxUploadBytes { get; } = Global.MaxUploadBytes;
    }
}
