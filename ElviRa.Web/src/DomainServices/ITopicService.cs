/*
 * Declares the topic operations that TopicController relies on. They cover listing topics, or
 * querying them by concept, room or Oid, and updating a topic from a dictionary of attribute
 * changes. Creating a topic takes attribute and file dictionaries. Attachments are added or
 * replaced from a name, content type and stream, and can be deleted. A topic can be pinned to a
 * concept or a room. Most mutations return the resulting Topic or Attachment.
 */
using System.Collections.Generic;
using System.IO;
using ElviRa.Web.Models.CommunityOfPractice;

namespace ElviRa.Web.DomainServices
{
    public interface ITopicService
    {
        IEnumerable<Topic> GetAllTopics();

        IEnumerable<Topic> GetTopicsByConcept(string concept);

        IEnumerable<Topic> GetTopicsByRoom(string oidToken);

        Topic GetTopicDetails(string topicOid);

        Topic UpdateTopic(string oidToken, IDictionary<string, object> updates);

        Attachment AddAttachment(string oidToken, string fileName, string contentType, Stream contentStream);

        Attachment ReplaceAttachment(string oidToken, string attachmentOidToken, string fileName, string contentType, Stream contentStream);

        void DeleteAttachment(string oidToken);

        void DeleteTopic(string oidToken);

        TopicSummary GetTopicSummary(string topicOid);

        string CreateTopic(IDictionary<string, object> attributes, IDictionary<string, string> files);

        Topic TogglePinnedToConcept(string oidToken, bool isPinned, string concept);
        Topic TogglePinnedToRoom(string oidToken, bool isPinned, string room);
    }
}
