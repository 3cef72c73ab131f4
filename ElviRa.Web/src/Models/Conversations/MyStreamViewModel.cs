/*
 * Immutable bundle for a stream page: the speaker, one page of conversation view models and an
 * opaque config object, all fixed at construction. The search term, conversations flag and footer
 * flag are constants: empty, false and false.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.Conversations {
    public class MyStreamViewModel {
        public MyStreamViewModel(ConversationSpeakerViewModel speaker, PagedResult<ConversationViewModel> conversationStream, object conversationsConfig) {
            ConversationsConfig = conversationsConfig;
            ConversationStream = conversationStream;
            Speaker = speaker;
        }

        public ConversationSpeakerViewModel Speaker {
            get;
        }

        public PagedResult<ConversationViewModel> ConversationStream {
            get;
        }

        public object ConversationsConfig {
            get;
        }

        public string SearchTerm {
            get { return string.Empty; }
        }

        public bool ConversationsEnabled {
            get { return false; }
        }

        public bool FooterEnabled {
            get { return false; }
        }
    }
}
