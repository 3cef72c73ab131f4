/*
 * Wraps a stored Expression for views. Most values pass straight through. The rest are derived:
 * redacted content is swapped for localized text, links are found in the shown content, times are
 * formatted, and mentions and images become their own view models. URLs and localization come from
 * the base class helpers, and every property is recomputed on each read.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controllers;

namespace ElviRa.Web.Models
{
    public class ExpressionViewModel : SmartViewModel
    {
        private readonly Expression _expression;

        public ExpressionViewModel(Expression expression)
        {
            _expression = expression;
        }

        public string OidToken => _expression.OidToken;

        /// <summary>
        /// When the expression is redacted, the localized placeholder replaces the text.
        /// ContentLinks scans this same value, so no links from redacted text reach the view.
        /// </summary>
        public string Content => IsRedacted ? Localize("Message'Redacted") : _expression.Content;

        public IEnumerable<Helpers.Link> ContentLinks => new Helpers.AutoHyperlink().FindMatchingLinks(Content);

        public bool IsRedacted => _expression.IsRedacted;

        /// <summary>
        /// Removal is offered only when the expression is marked deletable and is not already
        /// redacted.
        /// </summary>
        public bool IsRemovable => _expression.IsDeletable && !IsRedacted;

        public string AuthorName => _expression.AuthorName;

        public string AuthorOidToken => _expression.AuthorOidToken;

        public string AuthorAvatarUrl => UrlHelper.Avatar(_expression.AuthorAvatarOidToken);

        public bool AuthorIsCollaborator => _expression.AuthorIsCollaborator;

        public bool AuthorIsInactive => _expression.AuthorIsInactive;

        public bool AuthorIsDeleted => _expression.AuthorIsDeleted;

        public string AuthorDetailUrl => Resolver.DetailPath(_expression.AuthorOidToken);
        
        public string AuthorHoverUrl => Resolver.HoverPath(_expression.AuthorOidToken);

        /// <summary>
        /// True if any of the three related lists has items, so an expression with only images also
        /// counts.
        /// </summary>
        public bool HasMentions => _expression.Mentions.Any() || _expression.Workitems.Any() || _expression.ExpressionImages.Any();

        /// <summary>
        /// Converted to local time, then formatted with the "f" pattern (full date, short time) of
        /// the current culture.
        /// </summary>
        public string AuthoredAtLocal => Time.ToLocal(_expression.AuthoredAtUtc).ToString("f");

        public string AuthoredAtUtc => _expression.AuthoredAtUtc.ToIso8601();

        public IEnumerable<Conversations.ParticipantViewModel> MentionedMembers => _expression.Mentions.Select(m => new Conversations.ParticipantViewModel(m));

        public IEnumerable<Conversations.MentionedAssetViewModel> MentionedAssets => _expression.Workitems.Select(w => new Conversations.MentionedAssetViewModel(w));

        /// <summary>
        /// Points to the RemoveTopic action of the Expression controller, with the expression token
        /// as id.
        /// </summary>
        public string RemoveUrl => UrlHelper.Action("RemoveTopic", "Expression", new { id = _expression.OidToken });

        public IEnumerable<Conversations.ExpressionImageViewModel> ExpressionImages => _expression.ExpressionImages.Select(ea => new Conversations.ExpressionImageViewModel(ea));

        /// <summary>
        /// A new dictionary is built on every read. The url is a fragment reference to the recycle
        /// icon, and the title is localized.
        /// </summary>
        public IDictionary<string, string> DeleteIcon => new Dictionary<string, string>
                                                             {
                                                                 { "url", "#recycle-icon" },
                                                                 { "title", Localize("Title'Expression'Delete") },
                                                                 { "cssClass", "recycle-icon" }
                                                             };
    }
}
