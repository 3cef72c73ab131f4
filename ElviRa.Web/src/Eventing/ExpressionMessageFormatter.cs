/*
 * Builds notification emails about a conversation for four recipient groups. Each public Create
 * method gets its group from the recipients calculator, maps the conversation to a DTO and derives
 * the subject from it. CreateEmailMessage then renders a plain-text body from localized strings
 * and an HTML body from two processed templates, and attaches the author avatars and the body
 * template's own resources as embedded parts. Placeholders of the form $[Name] are filled by
 * chained string Replace calls; HTML values are encoded first, plain-text values are not. Both
 * templates are processed on first use and cached for the life of the instance.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Util;

namespace ElviRa.Web.Eventing {
    public class ExpressionMessageFormatter : IExpressionMessageFormatter {
        private readonly ILocalizer _loc;
        private readonly IExpressionMessageRecipientsCalculator _calculator;
        private readonly IExpressionMessageValuesMapper _mapper;
        private readonly IHtmlTemplateProcessor _processor;

        public ExpressionMessageFormatter(ILocalizer loc, IExpressionMessageRecipientsCalculator calculator, IExpressionMessageValuesMapper mapper, IHtmlTemplateProcessor processor) {
            _loc = loc;
            _calculator = calculator;
            _mapper = mapper;
            _processor = processor;
        }

        /// <summary>
        /// The four Create methods differ only in which calculator method picks the recipients;
        /// that choice uses the conversation's CurrentExpression, while the content comes from the
        /// whole conversation.
        /// </summary>
        public EmailMessage CreateMentionedMemberMessage(Conversation conversation) {
            var recipients = _calculator.GetMentionedRecipients(conversation.CurrentExpression);
            var conversationEmailDTO = _mapper.MapToDto(conversation);
            var subject = FormatExpressionNotificationSubject(conversationEmailDTO);

            return CreateEmailMessage(subject, conversationEmailDTO, recipients);
        }

        public EmailMessage CreateConversationParticipantMessage(Conversation conversation) {
            var recipients = _calculator.GetConversationParticipantRecipients(conversation.CurrentExpression);
            var conversationEmailDTO = _mapper.MapToDto(conversation);
            var subject = FormatExpressionNotificationSubject(conversationEmailDTO);

            return CreateEmailMessage(subject, conversationEmailDTO, recipients);
        }

        public EmailMessage CreateAssetOwnerMessage(Conversation conversation) {
            var recipients = _calculator.GetMentionedAssetOwnerRecipients(conversation.CurrentExpression);
            var conversationEmailDTO = _mapper.MapToDto(conversation);
            var subject = FormatExpressionNotificationSubject(conversationEmailDTO);

            return CreateEmailMessage(subject, conversationEmailDTO, recipients);
        }

        public EmailMessage CreateAssetWatcherMessage(Conversation conversation) {
            var recipients = _calculator.GetAssetWatcherRecipients(conversation.CurrentExpression);
            var conversationEmailDTO = _mapper.MapToDto(conversation);
            var subject = FormatExpressionNotificationSubject(conversationEmailDTO);

            return CreateEmailMessage(subject, conversationEmailDTO, recipients);
        }

        private EmailMessage CreateEmailMessage(string subject, ConversationEmailDTO conversationEmailDto, IEnumerable<Member> recipients) {
            // Single throws unless exactly one expression is flagged as topic; the topic fills the
            // main section of the body and every other expression, in list order, becomes a reply.
            var topic = conversationEmailDto.Expressions.Single(exp => exp.IsTopic);
            var bodyPlainText = new StringBuilder();
            var bodyHtml = new StringBuilder();
            var replies = new StringBuilder();
            var repliesPlainText = new StringBuilder();

            // Replies are told apart from the topic by Id, and each one is rendered twice: as HTML
            // from the reply template and as a plain-text line.
            foreach(var reply in conversationEmailDto.Expressions.Where(expression => topic.Id != expression.Id)) {
                replies.Append(FormatHtmlReply(reply));
                repliesPlainText.AppendLine(FormatPlaintextReply(reply));
            }
            bodyHtml.Append(FormatHtmlBody(conversationEmailDto, topic, replies.ToString()));
            bodyPlainText.Append(FormatPlainTextBody(conversationEmailDto, topic, repliesPlainText.ToString()));

            // Members whose address fails IsValid are dropped here, so the array is empty when no
            // recipient has a usable address.
            var recipientAddresses = GetRecipientAddresses(recipients);
            // Agent and author are both the agent address the mapper took from SMTP configuration,
            // not the expression author's own address; plain text is the main body and HTML is
            // added below as an alternate view.
            var emailMessage = new EmailMessage(
                    agent: conversationEmailDto.CurrentExpression.AgentEmail,
                    author: conversationEmailDto.CurrentExpression.AgentEmail,
                    recipients: recipientAddresses,
                    subject: subject,
                    body: bodyPlainText.ToString());

            // One embedded resource per avatar content id. That id is built from the author id, so
            // expressions by the same author share one image; for example, three replies by two
            // authors yield two avatar resources, each matching a cid: reference in the HTML.
            var resources = conversationEmailDto
                .Expressions.DistinctOn(expression => expression.AuthorAvatarContentId)
                .Select(expression => new EmbeddedResource(expression.AuthorAvatarContentId, expression.AuthorAvatar.ContentType) {
                    Content = expression.AuthorAvatar.Content,
                })
                .ToList();

            // The body template's resources come first, then the avatars; each is attached in
            // turn, starting from the view that WithAlternateView returns.
            HtmlBodyTemplate.Resources.Concat(resources)
                .Aggregate(emailMessage.WithAlternateView(bodyHtml.ToString(), "text/html"), (view, resource) => {
                    // Template resources belong to the cached template and are reused by every
                    // message this instance builds, so each stream is rewound to its start before
                    // it is attached.
                    resource.Content.Seek(0, SeekOrigin.Begin);
                    return view.ContainingResource(resource.Id, resource.Content, resource.ContentType);
                });

            return emailMessage;
        }

        /// <summary>
        /// Reply template, processed on first access and kept for every later message.
        /// </summary>
        private ProcessedHtmlTemplate _replyTemplate;
        private ProcessedHtmlTemplate ReplyTemplate {
            get { return _replyTemplate ?? (_replyTemplate = _processor.ProcessTemplate("ExpressionReply.htm")); }
        }

        /// <summary>
        /// Body template, cached the same way; its Resources are also attached to every HTML view.
        /// </summary>
        private ProcessedHtmlTemplate _template;
        private ProcessedHtmlTemplate HtmlBodyTemplate {
            get { return _template ?? (_template = _processor.ProcessTemplate("ExpressionMessageBody.htm")); }
        }

        /// <summary>
        /// Projects each member to an EmailAddress built from Email and Name, then keeps only the
        /// addresses whose IsValid returns true.
        /// </summary>
        private static EmailAddress[] GetRecipientAddresses(IEnumerable<Member> recipients) {
            return recipients.Select(member => new EmailAddress(member.Email, member.Name)).Where(address => address.IsValid()).ToArray();
        }

        /// <summary>
        /// Content longer than 50 characters is cut to its first 49, then back to the last space if
        /// one lies past index 0, trimmed, and given "..."; a 60-character text whose last space
        /// within the first 49 is at index 44 becomes its first 44 characters plus "...". Content
        /// of 50 or fewer characters is only trimmed.
        /// </summary>
        private string FormatExpressionNotificationSubject(ConversationEmailDTO conversationEmailDto) {
            // Both branches of the predicate require !IsRedacted, so the first unredacted
            // expression in list order is used, topic or not; First throws if every expression is
            // redacted.
            var firstExpression = conversationEmailDto.Expressions.First(exp => exp.IsTopic && !exp.IsRedacted || !exp.IsRedacted);
            // Only mentioned assets with a non-empty Number feed the subject prefix.
            var mentionedAssets = firstExpression.MentionedAssets
                .Where(asset => !string.IsNullOrEmpty(asset.Number))
                .Select(asset => asset.Number).ToList();
            string expressionString;
            if(firstExpression.ExpressionContent.Length > 50) {
                var baseString = firstExpression.ExpressionContent.Substring(0, 49); //49 characters is the magic number for avoiding three CRLFs when truncated with trailing ellipsis after
                var lastWordIndex = baseString.LastIndexOf(' ');
                if(lastWordIndex > 0) {
                    expressionString = baseString.Substring(0, lastWordIndex).Trim() + "...";
                }
                else {
                    expressionString = baseString.Trim() + "...";
                }
            }
            else {
                expressionString = firstExpression.ExpressionContent.Trim();
            }
            // CRLF pairs become spaces so the subject stays on one line. With assets numbered A1
            // and B2 the inserted value is "A1, B2 - text", and without numbered assets it is just
            // the text; that value replaces $[Subject] in the localized pattern.
            return _loc.Resolve("Expression'Created'Subject")
                .Replace(
                    "$[Subject]", mentionedAssets.Any()
                        ? $"{mentionedAssets.Join(", ")} - {expressionString.Replace("\r\n", " ")}"
                        : expressionString.Replace("\r\n", " "));
        }

        /// <summary>
        /// $[Replies] receives the plain-text reply lines joined earlier, the topic supplies
        /// author, content, time, assets and images, and the three URLs come from the current
        /// expression.
        /// </summary>
        private string FormatPlainTextBody(ConversationEmailDTO conversation, ExpressionReplyDTO topic, string replies) {
            return _loc.Resolve("Expression'Created'Body")
                .Replace("$[Replies]", replies)
                .Replace("$[Author]", topic.AuthorName)
                .Replace("$[Content]", topic.ExpressionContent)
                .Replace("$[ConversationUrl]", conversation.CurrentExpression.ConversationUrl)
                .Replace("$[ReplyUrl]", conversation.CurrentExpression.ReplyUrl)
                .Replace("$[UnsubscribeUrl]", conversation.CurrentExpression.UnsubscribeUrl)
                .Replace("$[Subscribers]", FormatPlainTextSubscribers(conversation.Subscribers))
                .Replace("$[TimeAgo]", topic.AuthoredAtLocal)
                .Replace("$[MentionedAssets]", FormatPlaintextMentionedAssets(topic.MentionedAssets))
                .Replace("$[Images]", FormatPlaintextExpressionImages(topic.Images));
        }

        /// <summary>
        /// Renders one reply in plain text; the caller adds a line break after each reply.
        /// </summary>
        private string FormatPlaintextReply(ExpressionReplyDTO reply) {
            return _loc.Resolve("Expression'Created'Reply")
                .Replace("$[Author]", reply.AuthorName)
                .Replace("$[Content]", reply.ExpressionContent)
                .Replace("$[TimeAgo]", reply.AuthoredAtLocal)
                .Replace("$[MentionedAssets]", FormatPlaintextMentionedAssets(reply.MentionedAssets))
                .Replace("$[Images]", FormatPlaintextExpressionImages(reply.Images));
        }

        /// <summary>
        /// Subscriber names are joined with comma and space, and an empty list gives an empty
        /// string.
        /// </summary>
        private string FormatPlainTextSubscribers(IEnumerable<Member> subscribers) {
            return string.Join(", ", subscribers.Select(member => member.Name));
        }

        /// <summary>
        /// The localized format takes {0} as the asset name and {1} as its permalink. Aggregate
        /// only appends one formatted line per asset to the builder, so no assets yields an empty
        /// string.
        /// </summary>
        private string FormatPlaintextMentionedAssets(IEnumerable<AssetMention> mentionedAssets) {
            var format = _loc.Resolve("Expression'Created'MentionedAsset'PlainText");
            var builder = new StringBuilder();
            mentionedAssets.Aggregate(builder, (builder1, asset) => builder1.AppendFormat(format, asset.Name, asset.PermalinkUrl).AppendLine());
            return builder.ToString();
        }

        /// <summary>
        /// Follows the same pattern as mentioned assets, with {0} as the image name and {1} as its
        /// link.
        /// </summary>
        private string FormatPlaintextExpressionImages(IEnumerable<ImageLink> expressionImages) {
            var format = _loc.Resolve("Expression'Created'Image'PlainText");
            var builder = new StringBuilder();
            expressionImages.Aggregate(builder, (builder1, img) => builder1.AppendFormat(format, img.Name, img.PermalinkUrl).AppendLine());
            return builder.ToString();
        }

        /// <summary>
        /// Text values are HtmlEncoded and URLs HtmlAttributeEncoded, while $[AuthorAvatarPic]
        /// becomes a cid: reference to the avatar embedded in CreateEmailMessage. When the topic
        /// mentions no assets, the hider placeholders turn into &lt;!-- and --&gt;, which wraps
        /// that part of the template in an HTML comment so it is not shown. $[Replies] gets HTML
        /// that FormatHtmlReply has already encoded.
        /// </summary>
        private string FormatHtmlBody(ConversationEmailDTO conversation, ExpressionReplyDTO topic, string replies) {
            return HtmlBodyTemplate.ProcessedValue
                .Replace("$[Replies]", replies)
                .Replace("$[Author]", HttpUtility.HtmlEncode(topic.AuthorName))
                .Replace("$[AuthorAvatarPic]", "cid:" + topic.AuthorAvatarContentId)
                .Replace("$[Content]", HttpUtility.HtmlEncode(topic.ExpressionContent))
                .Replace("$[ConversationUrl]", HttpUtility.HtmlAttributeEncode(conversation.CurrentExpression.ConversationUrl))
                .Replace("$[ReplyUrl]", HttpUtility.HtmlAttributeEncode(conversation.CurrentExpression.ReplyUrl))
                .Replace("$[UnsubscribeUrl]", HttpUtility.HtmlAttributeEncode(conversation.CurrentExpression.UnsubscribeUrl))
                .Replace("$[Subscribers]", FormatHtmlSubscribers(conversation.Subscribers))
                .Replace("$[TimeAgo]", HttpUtility.HtmlEncode(topic.AuthoredAtLocal))
                .Replace("$[MentionsHiderStart]", topic.MentionedAssets.Any() ? "" : "<!--")
                .Replace("$[MentionsHiderEnd]", topic.MentionedAssets.Any() ? "" : "-->")
                .Replace("$[MentionedAssets]", FormatHtmlMentionedAssets(topic.MentionedAssets, _loc.Resolve("Expression'Created'MentionedAsset'Html")))
                .Replace("$[Images]", FormatHtmlAttachedImages(topic.Images, _loc.Resolve("Expression'Created'Image'Html")));
        }

        /// <summary>
        /// Uses the same encoding and mention-hiding rules as the body, but with the reply-specific
        /// localized formats for assets and images.
        /// </summary>
        private string FormatHtmlReply(ExpressionReplyDTO reply) {
            return ReplyTemplate.ProcessedValue
                .Replace("$[Author]", HttpUtility.HtmlEncode(reply.AuthorName))
                .Replace("$[AuthorAvatarPic]", "cid:" + reply.AuthorAvatarContentId)
                .Replace("$[Content]", HttpUtility.HtmlEncode(reply.ExpressionContent))
                .Replace("$[TimeAgo]", HttpUtility.HtmlEncode(reply.AuthoredAtLocal))
                .Replace("$[MentionsHiderStart]", reply.MentionedAssets.Any() ? "" : "<!--")
                .Replace("$[MentionsHiderEnd]", reply.MentionedAssets.Any() ? "" : "-->")
                .Replace("$[MentionedAssets]", FormatHtmlMentionedAssets(reply.MentionedAssets, _loc.Resolve("Expression'Created'MentionedAssetReply'Html")))
                .Replace("$[Images]", FormatHtmlAttachedImages(reply.Images, _loc.Resolve("Expression'Created'ImageReply'Html")));
        }

        /// <summary>
        /// The lambda appends to result directly, which is the same builder that Aggregate passes
        /// through. No separator is added between entries, so any spacing has to be in the
        /// localized format.
        /// </summary>
        private string FormatHtmlMentionedAssets(IEnumerable<AssetMention> mentionedAssets, string format) {
            var result = new StringBuilder();
            mentionedAssets.Aggregate(result, (builder, asset) =>
                result.AppendFormat(format, HttpUtility.HtmlEncode(asset.Name), HttpUtility.HtmlAttributeEncode(asset.PermalinkUrl)));
            return result.ToString();
        }

        /// <summary>
        /// Works like FormatHtmlMentionedAssets: {0} is the encoded image name and {1} the encoded
        /// link.
        /// </summary>
        private string FormatHtmlAttachedImages(IEnumerable<ImageLink> images, string format) {
            var result = new StringBuilder();
            images.Aggregate(result, (builder, img) =>
                result.AppendFormat(format, HttpUtility.HtmlEncode(img.Name), HttpUtility.HtmlAttributeEncode(img.PermalinkUrl)));
            return result.ToString();
        }

        /// <summary>
        /// Each subscriber name is HtmlEncoded and fills {0} of the localized subscriber format.
        /// </summary>
        private string FormatHtmlSubscribers(IEnumerable<Member> subscribers) {
            var format = _loc.Resolve("Expression'Created'Subscriber'Html");
            var result = new StringBuilder();
            subscribers.Aggregate(result, (builder, asset) =>
                result.AppendFormat(format, HttpUtility.HtmlEncode(asset.Name)));
            return result.ToString();
        }
    }
}
