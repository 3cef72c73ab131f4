/*
 * Builds absolute links to community and topic pages from the configured server base URL plus
 * virtual path. Default.aspx is appended with no separator, so the combined base must end with a
 * slash. A topic link is its community link plus a topic parameter.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.Eventing.Community
{
    public class CommunityNotificationsUrlResolver : ICommunityNotificationsUrlResolver
    {
        private readonly string _basePath;

        public CommunityNotificationsUrlResolver(IWebApplicationConfiguration appConfig)
        {
            _basePath = appConfig.ServerBaseUrl + appConfig.ApplicationVirtualPath;
        }

        public string CommunityUrl(Oid communityOid)
        {
            return _basePath + "Default.aspx?menu=Conversations&stream=" + communityOid.Token;
        }

        public string TopicUrl(Oid communityOid, Oid topicOid)
        {
            return CommunityUrl(communityOid) + "&topic=" + topicOid.Token;
        }
    }
}
