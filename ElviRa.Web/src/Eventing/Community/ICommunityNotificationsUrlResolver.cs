/*
 * Builds link strings for notification messages from community and topic Oids.
 */
using ElviRa;

namespace ElviRa.Web.Eventing.Community
{
    public interface ICommunityNotificationsUrlResolver
    {
        string CommunityUrl(Oid communityOid);

        string TopicUrl(Oid communityOid, Oid topicOid);
    }
}
