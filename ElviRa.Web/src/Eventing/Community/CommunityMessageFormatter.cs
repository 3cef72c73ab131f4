/*
 * Builds community notification emails in two steps. One of the three Get…MessageContents methods
 * turns an asset change into a dictionary of Subject, Content, button, URL and name entries, and
 * fills the placeholders in its localized text. CommunityChangedMessage then turns that dictionary
 * into an EmailMessage with a plain-text body and an HTML alternate view. The HTML view comes from
 * a single template, processed on first use and cached for the life of the instance, and that
 * template's embedded resources are attached to every message.
 */
namespace ElviRa.Web.Eventing.Community
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using ElviRa.Web.Util;

    public class CommunityMessageFormatter : ICommunityMessageFormatter
    {
        private readonly ILocalizer _loc;
        private readonly IHtmlTemplateProcessor _processor;
        private readonly ITimeProvider _timeProvider;
        /// <summary>
        /// Null until HtmlBodyTemplate is first read. After that, the same processed template,
        /// including its resource streams, serves every message this instance builds.
        /// </summary>
        private ProcessedHtmlTemplate _template;

        private ProcessedHtmlTemplate HtmlBodyTemplate
        {
            get { return _template ?? (_template = _processor.ProcessTemplate("CommunityNotification.htm")); }
        }

        public CommunityMessageFormatter(ILocalizer loc, IHtmlTemplateProcessor processor, ITimeProvider timeProvider)
        {
            _loc = loc;
            _processor = processor;
            _timeProvider = timeProvider;
        }

        /// <summary>
        /// The dictionary must hold Subject, Content, FollowerName, ButtonText, ButtonUrl,
        /// CommunityUrl and CommunityName, as the Get…MessageContents methods produce; a missing
        /// key makes the indexers below throw. The agent address fills both of the first two
        /// message arguments.
        /// </summary>
        public EmailMessage CommunityChangedMessage(EmailAddress agentEmail, IDictionary<string, string> messageContents, EmailAddress recipientEmail)
        {
            return CreateEmailMessage(agentEmail, messageContents, recipientEmail);
        }
        
        private EmailMessage CreateEmailMessage(EmailAddress agentEmail, IDictionary<string, string> messageContents, EmailAddress recipientEmail)
        {
            var htmlBody = FormatHtmlBody(messageContents);
            var message = new EmailMessage(
                agentEmail,
                    agentEmail,
                    new[] {recipientEmail},
                    messageContents["Subject"],
                    messageContents["Content"]);
            // Aggregate threads the view returned by WithAlternateView through each template
            // resource in turn, so every resource is added to the HTML view through
            // ContainingResource.
            HtmlBodyTemplate.Resources.Aggregate(
                message.WithAlternateView(htmlBody, "text/html"),
                (view, resource) =>
                {
                    // The cached template's streams are reused for each message, and one read
                    // while building an earlier message may be left at its end; rewinding lets
                    // each message take the full content.
                    resource.Content.Seek(0, System.IO.SeekOrigin.Begin);
                    return view.ContainingResource(resource.Id, resource.Content, resource.ContentType);                       
                });                
            return message;
        }

        /// <summary>
        /// FollowerName, Content and CommunityName are HTML-encoded, and the three URLs
        /// attribute-encoded, before insertion; localized strings go in as resolved. A null
        /// FollowerName falls back to the localized member text.
        /// </summary>
        private string FormatHtmlBody(IDictionary<string, string> messageContents)
        {
            var result = HtmlBodyTemplate.ProcessedValue
                .Replace("$[NotificationType]", _loc.Resolve("Community'Email'Notification'Type"))
                .Replace("$[Greeting]", _loc.Resolve("Community'Email'Greeting"))
                .Replace("$[FollowerName]", HttpUtility.HtmlEncode(messageContents["FollowerName"] ?? _loc.Resolve("Community'Member")))
                .Replace("$[Content]", HttpUtility.HtmlEncode(messageContents["Content"]))
                .Replace("$[ButtonText]", messageContents["ButtonText"])
                .Replace("$[ButtonUrl]", HttpUtility.HtmlAttributeEncode(messageContents["ButtonUrl"]))
                .Replace("$[DisclaimerPart1]", _loc.Resolve("Community'Email'DisclaimerPart1"))
                .Replace("$[DisclaimerPart2]", _loc.Resolve("Community'Email'DisclaimerPart2"))
                .Replace("$[CommunityUrl]", HttpUtility.HtmlAttributeEncode(messageContents["CommunityUrl"]))
                .Replace("$[CommunityName]", HttpUtility.HtmlEncode(messageContents["CommunityName"]))
                .Replace("$[DoNotReply]", _loc.Resolve("Community'Email'Do'Not'Reply"));

            // Only topic and attachment contents carry a TopicUrl entry, so community-level
            // messages skip this replacement.
            if (messageContents.ContainsKey("TopicUrl"))
            {
                result = result.Replace("$[TopicUrl]", HttpUtility.HtmlAttributeEncode(messageContents["TopicUrl"]));
            }

            return result;
        }

        /// <summary>
        /// True only for a non-null change that set AssetState to the display value Deleted; a null
        /// change gives false instead of throwing.
        /// </summary>
        private bool IsDeleted(ElviRa.EventStore.MetaStream.MetaChange firstChange)
        {
            return firstChange != null && firstChange.Name == "AssetState" && firstChange.NewDisplayValue == "Deleted";
        }

        /// <summary>
        /// Picks the text by case. With no prior change, the topic was created. Otherwise a
        /// deletion gives the deleted text, and any other change gives the edited subject, with
        /// name-specific content when the first change is to Name.
        /// </summary>
        public IDictionary<string, string> GetTopicMessageContents(ElviRa.EventStore.MetaStream.MetaChange firstChange, bool hasPriorChange, string topicName, string communityName, string memberName, DateTime eventTime, string communityUrl, string topicUrl, string followerName)
        {
            var d = new Dictionary<string, string>
            {
                {"ButtonText", _loc.Resolve("Community'Email'Button'View'Topic")},
                {"ButtonUrl", topicUrl},
                {"TopicUrl", topicUrl},
                {"CommunityUrl", communityUrl},
                {"FollowerName", followerName},
                {"CommunityName", communityName}
            };

            // Subject and Content are absent from the initializer, so each branch adds both
            // exactly once; Add would throw on a key already present.
            if (!hasPriorChange)
            {
                d.Add("Subject", _loc.Resolve("Community'Topic'Email'Created'Subject"));
                d.Add("Content", _loc.Resolve("Community'Topic'Email'Created'Content"));
            }
            else if (IsDeleted(firstChange))
            {
                d.Add("Subject", _loc.Resolve("Community'Topic'Email'Deleted'Subject"));
                d.Add("Content", _loc.Resolve("Community'Topic'Email'Deleted'Content"));
            }
            else
            {
                d.Add("Subject", _loc.Resolve("Community'Topic'Email'Edited'Subject"));
                d.Add("Content", firstChange.Name == "Name" ? _loc.Resolve("Community'Topic'Email'Changed'Name'Content") : _loc.Resolve("Community'Topic'Email'Changed'Content"));
            }

            d["Subject"] = d["Subject"].Replace("$[CommunityName]", communityName)
                .Replace("$[TopicName]", topicName);

            // The topic and community old/new placeholders both take their values from the first
            // change. A null old value becomes empty and a null new value becomes the current
            // name. Example: renaming Alpha to Beta gives Old=Alpha, New=Beta. A null memberName
            // takes a localized fallback, and EventTime is converted to local time and formatted
            // through DB.DateTime.
            d["Content"] = d["Content"].Replace("$[TopicName]", topicName)
                .Replace("$[OldTopicName]", firstChange.OldDisplayValue ?? string.Empty)
                .Replace("$[NewTopicName]", firstChange.NewDisplayValue ?? topicName)

                .Replace("$[CommunityName]", communityName)
                .Replace("$[OldCommunityName]", firstChange.OldDisplayValue ?? string.Empty)
                .Replace("$[NewCommunityName]", firstChange.NewDisplayValue ?? communityName)

                .Replace("$[MemberName]", memberName ?? _loc.Resolve("Community'Someone"))

                .Replace("$[EventTime]", new DB.DateTime(_timeProvider.ToLocal(eventTime)).ToString());

            return d;
        }


        /// <summary>
        /// Two cases are chosen here: deletion, or an edit with name-specific content when the
        /// first change is to Name. The button links to the community page and no TopicUrl entry is
        /// added.
        /// </summary>
        public IDictionary<string, string> GetCommunityMessageContents(ElviRa.EventStore.MetaStream.MetaChange firstChange, bool hasPriorChange, string communityName, string memberName, DateTime eventTime, string communityUrl, string followerName)
        {
            var d = new Dictionary<string, string>
                        {
                            {"ButtonText", _loc.Resolve("Community'Email'Button'View'Community")},
                            {"ButtonUrl", communityUrl},
                            {"CommunityUrl", communityUrl},
                            {"FollowerName", followerName},
                            {"CommunityName", communityName}
                        };

            if (IsDeleted(firstChange))
            {
                d.Add("Subject", _loc.Resolve("Community'Email'Deleted'Subject"));
                d.Add("Content", _loc.Resolve("Community'Email'Deleted'Content"));
            }
            else
            {
                d.Add("Subject", _loc.Resolve("Community'Email'Edited'Subject"));
                d.Add("Content", firstChange.Name == "Name" ? _loc.Resolve("Community'Email'Changed'Name'Content") : _loc.Resolve("Community'Email'Changed'Content"));
            }

            d["Subject"] = d["Subject"].Replace("$[CommunityName]", communityName);

            // Topic placeholders are filled with the community name and the change's values too,
            // so a community text written with topic placeholders still shows the community.
            d["Content"] = d["Content"].Replace("$[TopicName]", communityName)
            .Replace("$[OldTopicName]", firstChange.OldDisplayValue ?? string.Empty)
            .Replace("$[NewTopicName]", firstChange.NewDisplayValue ?? communityName)

            .Replace("$[CommunityName]", communityName)
            .Replace("$[OldCommunityName]", firstChange.OldDisplayValue ?? string.Empty)
            .Replace("$[NewCommunityName]", firstChange.NewDisplayValue ?? communityName)

            .Replace("$[MemberName]", memberName ?? _loc.Resolve("Community'Someone"))

            .Replace("$[EventTime]", new DB.DateTime(_timeProvider.ToLocal(eventTime)).ToString());

            return d;
        }

        /// <summary>
        /// The subject is always the topic-edited text; only Content varies, by the same created,
        /// deleted or changed cases as for topics, and its placeholders are filled the same way.
        /// </summary>
        public IDictionary<string, string> GetAttachmentMessageContents(ElviRa.EventStore.MetaStream.MetaChange firstChange, bool hasPriorChange, string topicName, string communityName, string memberName, 
            DateTime eventTime, string communityUrl, string topicUrl, string followerName)
        {
            var d = new Dictionary<string, string>
            {
                // default - if it changed, it was edited.
                {"Subject", _loc.Resolve("Community'Topic'Email'Edited'Subject")},
                {"ButtonText", _loc.Resolve("Community'Email'Button'View'Topic")},
                {"ButtonUrl", topicUrl},
                {"TopicUrl", topicUrl},
                {"CommunityUrl", communityUrl},
                {"FollowerName", followerName},
                {"CommunityName", communityName}
            };

            if (!hasPriorChange)
            {
                d.Add("Content", _loc.Resolve("Community'Topic'Attachment'Created'Email'Content"));
            }
            else if (IsDeleted(firstChange))
            {
                d.Add("Content", _loc.Resolve("Community'Topic'Attachment'Deleted'Email'Content"));
            }
            else
            {
                d.Add("Content", _loc.Resolve("Community'Topic'Attachment'Changed'Email'Content"));
            }

            d["Subject"] = d["Subject"].Replace("$[CommunityName]", communityName)
                .Replace("$[TopicName]", topicName);

            d["Content"] = d["Content"].Replace("$[TopicName]", topicName)
                .Replace("$[OldTopicName]", firstChange.OldDisplayValue ?? string.Empty)
                .Replace("$[NewTopicName]", firstChange.NewDisplayValue ?? topicName)

                .Replace("$[CommunityName]", communityName)
                .Replace("$[OldCommunityName]", firstChange.OldDisplayValue ?? string.Empty)
                .Replace("$[NewCommunityName]", firstChange.NewDisplayValue ?? communityName)

                .Replace("$[MemberName]", memberName ?? _loc.Resolve("Community'Someone"))

                .Replace("$[EventTime]", new DB.DateTime(_timeProvider.ToLocal(eventTime)).ToString());

            return d;           
        }
    }
}
