/*
 * Adapts a Member into the current speaker's display fields: avatar, detail and hover links,
 * identity, status flags and asset type token. Each property reads the wrapped member on demand,
 * so the member and its Avatar and Oid must be non-null before any getter that uses them runs.
 */
using ElviRa.Web.Controllers;

namespace ElviRa.Web.Models.Conversations {
    public class ConversationSpeakerViewModel : SmartViewModel {
        private readonly Member _member;

        public ConversationSpeakerViewModel(Member member) {
            _member = member;
        }

        public string AvatarUrl {
            // Reads the avatar's token, so a member with a null Avatar throws here.
            get { return UrlHelper.Avatar(_member.Avatar.Token); }
        }

        public string DetailUrl {
            get { return Resolver.DetailPath(_member.OidToken); }
        }

        public string HoverUrl {
            get { return Resolver.HoverPath(_member.OidToken); }
        }

        public string OidToken {
            get { return _member.OidToken; }
        }

        public string Name {
            get { return _member.DisplayName; }
        }

        public bool IsInactive {
            get { return _member.IsInactive; }
        }

        public bool IsDeleted {
            get { return _member.IsDeleted; }
        }

        public bool IsCollaborator {
            get { return _member.IsCollaborator; }
        }

        public string AssetType {
            // The token of the member oid's asset type, not the asset type object itself.
            get { return _member.Oid.AssetType.Token; }
        }
    }
}
