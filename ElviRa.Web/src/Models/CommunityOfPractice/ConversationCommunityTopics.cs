/*
 * Groups one community with its topic summaries, serialized under the keys community and topics.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ElviRa.Web.Models.CommunityOfPractice {
    public class ConversationCommunityTopics {
        [JsonProperty("community")]
        public Community Community { get; set; }

        [JsonProperty("topics")]
        public IEnumerable<TopicSummary> Topics { get; set; }
    }
}
