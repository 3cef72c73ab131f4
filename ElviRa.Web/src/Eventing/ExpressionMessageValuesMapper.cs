/*
 * Turns a conversation into the DTO the email formatter renders. The DTO holds a
 * current-expression block with the sender address, links and content, the subscriber list without
 * the topic author, and one reply DTO per expression. Missing avatars get a PNG from the class's
 * resources and redacted replies get localized text. Every link is the server base URL joined to a
 * route path from the route resolver.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using ElviRa.Web.Util;

namespace ElviRa.Web.Eventing {
    public class ExpressionMessageValuesMapper : IExpressionMessageValuesMapper {
        private readonly ILocalizer _loc;
        private readonly SmtpConfiguration _config;
        private readonly IWebApplicationConfiguration _ctx;
        private readonly IExpressionMvcRouteResolver _routes;

        public ExpressionMessageValuesMapper(SmtpConfiguration config, IWebApplicationConfiguration ctx, IExpressionMvcRouteResolver routes, ILocalizer loc) {
            _loc = loc;
            _config = config;
            _ctx = ctx;
            _routes = routes;
        }

        /// <summary>
        /// Subscribers are filtered by the AuthorId of the single topic expression, so Single
        /// throws unless exactly one topic exists; expressions are mapped by the reply overload
        /// below and keep their order.
        /// </summary>
        public ConversationEmailDTO MapToDto(Conversation conversation) {
            return new ConversationEmailDTO {
                CurrentExpression = new ExpressionMessageDTO {
                    AgentEmail = _config.AgentEmail(),
                    AuthorName = conversation.CurrentExpression.AuthorName,
                    AuthorAvatar = conversation.CurrentExpression.AuthorAvatar ?? DefaultAvatar,
                    AuthorAvatarContentId = FormatAvatarContentId(conversation.CurrentExpression.AuthorId),
                    MentionedAssets = BuildMentionedAssetsList(conversation.CurrentExpression.MentionedAssets),
                    Images = BuildExpressionImagesList(conversation.CurrentExpression.Images),
                    ConversationUrl = BuildConversationUrl(conversation.CurrentExpression.Id),
                    ReplyUrl = BuildReplyUrl(conversation.CurrentExpression.Id),
                    UnsubscribeUrl = BuildUnsubscribeUrl(),
                    ExpressionContent = conversation.CurrentExpression.Content,
                },
                Subscribers = conversation.Subscribers
                    .Where(s =>
                        s.Id != (conversation.Expressions
                                          .Single(exp => exp.IsTopic)
                                          .AuthorId))
                    .ToList(),
                Expressions = conversation.Expressions.Select(MapToDto).ToList(),
            };
        }

        /// <summary>
        /// Swaps colons for hyphens and appends a suffix, so "X:7" gives "X-7-AuthorAvatarPic".
        /// Equal author ids give equal content ids, which lets the formatter embed one avatar per
        /// author.
        /// </summary>
        private string FormatAvatarContentId(string id) {
            return id.Replace(':', '-') + "-AuthorAvatarPic";
        }

        /// <summary>
        /// A redacted reply keeps its IsRedacted flag, but its content becomes the localized
        /// redaction text.
        /// </summary>
        public ExpressionReplyDTO MapToDto(ExpressionReply reply) {
            return new ExpressionReplyDTO {
                Id = reply.Id,
                AuthorName = reply.AuthorName,
                AuthorAvatar = reply.AuthorAvatar ?? DefaultAvatar,
                AuthorAvatarContentId = FormatAvatarContentId(reply.AuthorId),
                ExpressionContent = reply.IsRedacted
                    ? _loc.Resolve("Message'Redacted")
                    : reply.Content,
                AuthoredAtLocal = new DB.DateTime(reply.AuthoredAtLocal).ToString(),
                IsTopic = reply.IsTopic,
                IsRedacted = reply.IsRedacted,
                MentionedAssets = BuildMentionedAssetsList(reply.MentionedAssets),
                Images = BuildExpressionImagesList(reply.Images)
            };
        }

        /// <summary>
        /// Builds a new Avatar and calls the loader again on every access.
        /// </summary>
        protected Avatar DefaultAvatar {
            get {
                return new Avatar {
                    Content = DefaultAvatarContent,
                    ContentType = "image/png"
                };
            }
        }

        private Stream DefaultAvatarContent {
            get { return LoadDefaultAvatarContent(); }
        }

        private Stream LoadDefaultAvatarContent() {
            return ResourceLoader.LoadClassStream("resources.no_avatar.png", typeof(ExpressionMessageValuesMapper));
        }

        /// <summary>
        /// Each asset's display name comes from one of two localized patterns: name-only when
        /// Number is null or empty, numbered otherwise. With a pattern of "$[Number] $[Name]",
        /// number B-12 and name Pump give "B-12 Pump". ToList fixes the names and links at mapping
        /// time.
        /// </summary>
        private IEnumerable<AssetMention> BuildMentionedAssetsList(IEnumerable<MentionedAsset> mentionedAssets) {
            var nameOnlyFormat = _loc.Resolve("Expression'Created'MentionedAsset'NameOnly");
            var numberedFormat = _loc.Resolve("Expression'Created'MentionedAsset'Numbered");
            return mentionedAssets.Select(asset => new AssetMention {
                Number = asset.Number,
                Name = (string.IsNullOrEmpty(asset.Number) ? nameOnlyFormat : numberedFormat)
                    .Replace("$[Number]", asset.Number)
                    .Replace("$[Name]", asset.Name),
                PermalinkUrl = BuildAssetPermalinkUrl(asset.Id)
            }).ToList();
        }

        /// <summary>
        /// ToList builds the links once, during mapping.
        /// </summary>
        private IEnumerable<ImageLink> BuildExpressionImagesList(IEnumerable<ExpressionImage> images) {
            return images.Select(img => new ImageLink {
                Name = img.Name,
                PermalinkUrl = BuildImageLinkUrl(img.Id),
            }).ToList();
        }

        /// <summary>
        /// The link is the server base URL, then the show route, then the expression id as the id
        /// query value.
        /// </summary>
        private string BuildConversationUrl(string expressionId) {
            return _ctx.ServerBaseUrl + _routes.ExpressionBaseUrl + "?id=" + expressionId;
        }

        private string BuildUnsubscribeUrl() {
            return _ctx.ServerBaseUrl + _routes.ExpressionUnsubscribeUrl;
        }

        private string BuildReplyUrl(string expressionId) {
            return _ctx.ServerBaseUrl + _routes.ExpressionReplyUrl + "?id=" + expressionId;
        }

        /// <summary>
        /// Asset links pass the asset id as the oid query value.
        /// </summary>
        private string BuildAssetPermalinkUrl(string assetId) {
            return _ctx.ServerBaseUrl + _routes.AssetPermalinkBaseUrl + "?oid=" + assetId;
        }

        /// <summary>
        /// Image links append the id as a path segment rather than as a query value.
        /// </summary>
        private string BuildImageLinkUrl(string imageId) {
            return _ctx.ServerBaseUrl + _routes.ExpressionImageBaseUrl + "/" + imageId;
        }
    }
}
