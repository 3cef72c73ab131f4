/*
 * Wraps one reply Expression for display, exposing its content, author details, mentions, images
 * and action links. Every property is computed on read from the wrapped expression, so nothing is
 * cached and repeated reads repeat work such as link scanning and URL building. Redaction drives
 * several members: Content swaps in a localized placeholder, and IsRemovable becomes false.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.Controllers;
using ElviRa.Web.Helpers;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Models.Conversations {
    public class ConversationReplyViewModel : SmartViewModel {
        /// <summary>
        /// Set once by the constructor and never replaced; it must be non-null, because every
        /// getter dereferences it.
        /// </summary>
        private readonly Expression _expression;

        public ConversationReplyViewModel(Expression expression) {
            _expression = expression;
        }

        public string OidToken {
            get { return _expression.OidToken; }
        }

        public string Content {
            get {
                // A redacted reply shows the text localized from the key "Message'Redacted" in
                // place of its stored content.
                return IsRedacted ? Localize("Message'Redacted") : _expression.Content;
            }
        }

        public IEnumerable<Helpers.Link> ContentLinks {
            // Scans Content rather than the raw expression, so a redacted reply is scanned as its
            // placeholder text; a fresh scan runs on each read.
            get { return new AutoHyperlink().FindMatchingLinks(Content); }
        }

        public bool IsRedacted {
            get { return _expression.IsRedacted; }
        }

        public bool IsRemovable {
            get {
                // Example: a deletable but redacted reply gives false; only a deletable,
                // unredacted reply is removable.
                return _expression.IsDeletable && !IsRedacted;
            }
        }

        public bool HasMentions {
            get {
                // True if the reply has at least one member mention, work item or image.
                return _expression.Mentions.Any() || _expression.Workitems.Any() || _expression.ExpressionImages.Any();
            }
        }

        public string AuthorName {
            get { return _expression.AuthorName; }
        }

        public string AuthorOidToken {
            get { return _expression.AuthorOidToken; }
        }

        public string AuthorAvatarUrl {
            get { return UrlHelper.Avatar(_expression.AuthorAvatarOidToken); }
        }

        public bool AuthorIsCollaborator {
            get { return _expression.AuthorIsCollaborator; }
        }

        public bool AuthorIsInactive {
            get { return _expression.AuthorIsInactive; }
        }

        public bool AuthorIsDeleted {
            get { return _expression.AuthorIsDeleted; }
        }

        public string AuthorDetailUrl {
            get { return Resolver.DetailPath(_expression.AuthorOidToken); }
        }

        public string AuthorHoverUrl {
            get { return Resolver.HoverPath(_expression.AuthorOidToken); }
        }

        public string AuthoredAtLocal {
            // Converted to local time and formatted with the "f" pattern, a full date with short
            // time, in the current culture.
            get { return Time.ToLocal(_expression.AuthoredAtUtc).ToString("f"); }
        }

        public string AuthoredAtUtc {
            // The UTC time as an ISO 8601 string, alongside the local display value.
            get { return _expression.AuthoredAtUtc.ToIso8601(); }
        }

        public IEnumerable<ParticipantViewModel> MentionedMembers {
            // Deferred Select: each enumeration creates new ParticipantViewModel instances, one
            // per mention.
            get { return _expression.Mentions.Select(m => new ParticipantViewModel(m)); }
        }

        public IEnumerable<MentionedAssetViewModel> MentionedAssets {
            get { return _expression.Workitems.Select(w => new MentionedAssetViewModel(w)); }
        }

        public string RemoveUrl {
            // Route to the Expression controller's Remove action, with the reply's oid token as
            // id.
            get { return UrlHelper.Action("Remove", "Expression", new { id = _expression.OidToken }); }
        }

        public IEnumerable<ExpressionImageViewModel> ExpressionImages {
            get { return _expression.ExpressionImages.Select(ea => new ExpressionImageViewModel(ea)); }
        }

        public IDictionary<string, string> DeleteIcon {
            // A new dictionary per read; "url" is a fragment reference and only "title" is
            // localized.
            get {
                return new Dictionary<string, string>
                {
                    {"url", "#recycle-icon"},
                    {"title", Localize("Title'Expression'Delete")},
                    {"cssClass", "recycle-icon"}
                };
            }
        }
    }
}
