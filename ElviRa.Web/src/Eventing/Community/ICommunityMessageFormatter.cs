/*
 * Declares how community change events become email. Three methods each build a dictionary of
 * message contents, for a topic, an attachment or a community, from the event's first MetaChange,
 * whether a prior change exists, names, the time and URLs. CommunityChangedMessage then combines
 * such a dictionary with agent and recipient addresses into an EmailMessage.
 */
using System;
using System.Collections.Generic;
using ElviRa.Contract;
using ElviRa.EventStore.MetaStream;

namespace ElviRa.Web.Eventing.Community
{
    public interface ICommunityMessageFormatter
    {
        EmailMessage CommunityChangedMessage(EmailAddress agentEmail, IDictionary<string, string> messageContents, EmailAddress recipientEmail);

        IDictionary<string, string> GetTopicMessageContents(MetaChange firstChange, bool hasPriorChange, string topicName,
            string communityName, string memberName, DateTime eventTime, string communityUrl, string topicUrl, string followerName);

        IDictionary<string, string> GetAttachmentMessageContents(MetaChange firstChange, bool hasPriorChange, string topicName,
            string communityName, string memberName, DateTime eventTime, string communityUrl, string topicUrl, string followerName);

        IDictionary<string, string> GetCommunityMessageContents(MetaChange firstChange, bool hasPriorChange, string communityName,
            string memberName, DateTime eventTime, string communityUrl, string followerName);
    }
}
