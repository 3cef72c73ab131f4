/*
 * Display snapshot of a person, built from either a conversation Participant or a MemberMention.
 * Both constructors copy the same flags, name, oid token and asset type, and build the same three
 * links from the oid token, so the view looks the same whichever source is used. All values are
 * fixed at construction.
 */
using ElviRa.Web.Controllers;
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Models.Conversations {
    public class ParticipantViewModel : SmartViewModel {
        public ParticipantViewModel(Participant participant) {
            IsInactive = participant.IsInactive;
            IsDeleted = participant.IsDeleted;
            IsCollaborator = participant.IsCollaborator;
            // The avatar link goes through the IconProxy controller's Resolve action with
            // NormalType "Member" and the oid token as IconUrl; the participant's AvatarOid is not
            // used.
            AvatarUrl = UrlHelper.Action("Resolve", "IconProxy", new { NormalType = "Member", IconUrl = participant.OidToken });
            DetailUrl = Resolver.DetailPath(participant.OidToken);
            HoverUrl = Resolver.HoverPath(participant.OidToken);
            Name = participant.Name;
            OidToken = participant.OidToken;
            AssetType = participant.AssetType;
        }

        /// <summary>
        /// Mirrors the Participant constructor field for field; any field added to one constructor
        /// must be added to the other to keep the two paths consistent.
        /// </summary>
        public ParticipantViewModel(MemberMention member) {
            IsInactive = member.IsInactive;
            IsDeleted = member.IsDeleted;
            IsCollaborator = member.IsCollaborator;
            AvatarUrl = UrlHelper.Action("Resolve", "IconProxy", new { NormalType = "Member", IconUrl = member.OidToken });
            DetailUrl = Resolver.DetailPath(member.OidToken);
            HoverUrl = Resolver.HoverPath(member.OidToken);
            Name = member.Name;
            AssetType = member.AssetType;
            OidToken = member.OidToken;
        }

        public bool IsInactive { get; private set; }

        public bool IsDeleted { get; private set; }

        public bool IsCollaborator { get; private set; }

        public string Name { get; private set; }

        public string AvatarUrl { get; private set; }

        public string DetailUrl { get; private set; }

        public string HoverUrl { get; private set; }

        public string OidToken { get; private set; }

        public string AssetType { get; private set; }

        /// <summary>
        /// A new dictionary per read, with a fixed, non-localized title.
        /// </summary>
        public IDictionary<string, string> RemoveIcon {
            get {
                return new Dictionary<string, string> { { "url", "#remove" }, { "title", "Remove" } };
            }
        }
    }
}
