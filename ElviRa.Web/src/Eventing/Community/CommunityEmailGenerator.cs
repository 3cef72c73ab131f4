/*
 * Turns changes to topics, attachments and communities into notifications for the members who
 * follow the affected communities. Each public handler loads the changed asset and the acting
 * member, finds the communities concerned (directly, or through the topic that the change or
 * attachment belongs to), queries the active followers other than the actor, and asks the
 * formatter for per-recipient message contents. SendMessage then queues the delivery on the shared
 * background thread: an SMTP email when email is enabled both in configuration and by the
 * follower, plus an in-application Message asset with receipts in every case. Apart from the
 * injected collaborators, no state is kept between calls.
 */
using System.Collections.Generic;
using System.Web;
using ElviRa.EventStore.MetaStream;
using ElviRa.Meta;
using ElviRa.Domain.Operations;
using ElviRa.Utility.Threadsafe;
using ElviRa.UnauthenticatedServices;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Eventing.Community {
    public class CommunityEmailGenerator {
        private readonly SmtpConfiguration _config;
        private readonly ISmtpGateway _gateway;
        private readonly ICommunityMessageFormatter _formatter;
        private readonly IMetaModel _meta;
        private readonly IMessageReceiptGenerator _receiptGenerator;
        private readonly IServices _svc;
        private readonly ICommunityNotificationsUrlResolver _urlResolver;
        private readonly BackgroundThread _background;

        public CommunityEmailGenerator(SmtpConfiguration config, ISmtpGateway gateway, ICommunityMessageFormatter formatter, IMetaModel meta, IMessageReceiptGenerator receiptGenerator, BackdoorServices svc, ICommunityNotificationsUrlResolver urlResolver, BackgroundThread background) {
            _config = config;
            _gateway = gateway;
            _formatter = formatter;
            _meta = meta;
            _receiptGenerator = receiptGenerator;
            _svc = svc;
            _urlResolver = urlResolver;
            _background = background;
        }

        /// <summary>
        /// Only attachments whose "Asset" attribute points at a Topic produce notifications; the
        /// topic is then fanned out to every community that includes it.
        /// </summary>
        public void OnAttachmentChanged(Oid attachmentOid, bool hasPriorChange, MetaChange firstChange, Oid memberOid, System.DateTime eventTime) {
            var attachment = GetAttachment(attachmentOid.Momentless);
            // The cast assumes the attachment's "Asset" attribute holds an Oid.
            var attachedTo = (Oid) attachment.GetAttributeValue("Asset");
            var attachedToType = attachedTo.AssetType;
            // This compares the string form of the owner's asset type, so an attachment owned by
            // any other type returns here without sending anything.
            if(attachedToType.ToString() != "Topic")
                return;
            var topic = GetTopic(attachedTo.Momentless);
            if(topic == null)
                return;

            var communityAssetType = _meta.GetAssetType("Community");
            var communities = GetCommunitiesByTopic(topic.Oid.Momentless, communityAssetType);
            var member = GetMember(memberOid.Momentless);
            communities.ForEach(community => {
                // Followers are queried per community, so a member who follows two communities
                // that both include the topic receives one message for each community.
                var followers = GetCommunityFollowersThatAreNotMe(community.Oid.Momentless, memberOid);
                if (followers.IsEmpty())
                    return;
                var communityUrl = _urlResolver.CommunityUrl(community.Oid);
                // The topic URL is built within the context of each community, so the same topic
                // gets a different link per community.
                var topicUrl = _urlResolver.TopicUrl(community.Oid, topic.Oid);
                followers.ForEach(follower => {
                    // The name is read once and used both as the email display name and as the
                    // formatter's greeting.
                    var recipientName = follower.GetAttributeValue("Name").ToString();
                    SendMessage(
                        follower.Oid,
                        (bool) follower.GetAttributeValue("NotifyViaEmail"),
                        recipientName,
                        follower.GetAttributeValue("Email").ToString(),
                        _formatter.GetAttachmentMessageContents(firstChange, hasPriorChange, topic.GetAttributeValue("Name").ToString(), community.GetAttributeValue("Name").ToString(), member.GetAttributeValue("Name").ToString(), eventTime, communityUrl, topicUrl, recipientName)
                    );
                });
            });
        }

        /// <summary>
        /// Uses the same fan-out as OnAttachmentChanged, but starts from the changed topic itself
        /// rather than from an attachment's owner.
        /// </summary>
        public void OnTopicChanged(Oid topicOid, bool hasPriorChange, MetaChange firstChange, Oid memberOid, System.DateTime eventTime) {
            // When the first changed attribute is "Concepts", the handler returns before any
            // lookup and nothing is sent.
            if (firstChange.Name == "Concepts")
                return;

            var topic = GetTopic(topicOid.Momentless);
            if (topic == null)
                return;

            var member = GetMember(memberOid.Momentless);

            var communityAssetType = _meta.GetAssetType("Community");
            var communities = GetCommunitiesByTopic(topicOid.Momentless, communityAssetType);
            communities.ForEach(community => {
                var followers = GetCommunityFollowersThatAreNotMe(community.Oid.Momentless, memberOid);
                if (followers.IsEmpty())
                    return;
                var communityUrl = _urlResolver.CommunityUrl(community.Oid);
                var topicUrl = _urlResolver.TopicUrl(community.Oid, topic.Oid);
                followers.ForEach(follower => {
                    var recipientName = follower.GetAttributeValue("Name").ToString();
                    SendMessage(
                        follower.Oid, 
                        (bool) follower.GetAttributeValue("NotifyViaEmail"),
                        recipientName,
                        follower.GetAttributeValue("Email").ToString(),
                        _formatter.GetTopicMessageContents(firstChange, hasPriorChange, topic.GetAttributeValue("Name").ToString(), community.GetAttributeValue("Name").ToString(), member.GetAttributeValue("Name").ToString(), eventTime, communityUrl, topicUrl, recipientName)
                        );
                });
            });
        }

        /// <summary>
        /// Notifies only the followers of the changed community; no topic lookup takes place.
        /// </summary>
        public void OnCommunityChanged(Oid communityOid, bool hasPriorChange, MetaChange firstChange, Oid memberOid, System.DateTime eventTime) {
            // When the first changed attribute is "Topics", the handler returns before any lookup
            // and nothing is sent.
            if (firstChange.Name == "Topics")
                return;
            var community = GetCommunity(communityOid.Momentless);
            if(community == null)
                return;

            // Followers are fetched before the member, so when there are no followers the handler
            // returns without loading the member.
            var followers = GetCommunityFollowersThatAreNotMe(communityOid.Momentless, memberOid);
            if (followers.IsEmpty())
                return;

            var member = GetMember(memberOid.Momentless);

            var communityUrl = _urlResolver.CommunityUrl(community.Oid);
            followers.ForEach(follower => {
                var recipientName = follower.GetAttributeValue("Name").ToString();
                SendMessage(
                    follower.Oid,
                    (bool) follower.GetAttributeValue("NotifyViaEmail"),
                    recipientName,
                    follower.GetAttributeValue("Email").ToString(),
                    _formatter.GetCommunityMessageContents(firstChange, hasPriorChange, community.GetAttributeValue("Name").ToString(), member.GetAttributeValue("Name").ToString(), eventTime, communityUrl, recipientName)
                );
            });
        }

        /// <summary>
        /// Both deliveries are posted as separate background work items, so the caller does not
        /// wait on SMTP or on saving. Both closures share the same contents dictionary. Email
        /// requires the configuration flag and the follower's flag to both be true, while the
        /// application message is posted regardless.
        /// </summary>
        private void SendMessage(Oid recipientOid, bool notifyViaEmail, string recipientName, string recipientEmail, IDictionary<string, string> messageContents) {
            if(_config.IsEmailEnabled & notifyViaEmail)
                _background.Post(()=> SendSmtpMessage(recipientName, recipientEmail, messageContents));
            _background.Post(()=> SendApplicationMessage(recipientOid, messageContents));
        }

        /// <summary>
        /// Loads only the "Asset" attribute and includes deleted assets, so an attachment removed
        /// by the event can still resolve its owner.
        /// </summary>
        private Asset GetAttachment(Oid attachmentOid) {
            var query = new Query2(attachmentOid) {ConsiderDeleted = true};
            query.Select("Asset");
            return _svc.Retrieve(query).Assets[0];
        }

        /// <summary>
        /// Includes deleted assets, so the topic's name can still be read when the topic itself was
        /// removed.
        /// </summary>
        private Asset GetTopic(Oid topicOid) {
            var query = new Query2(topicOid) {ConsiderDeleted = true};
            query.Select("Name");
            return _svc.Retrieve(query).Assets[0];
        }

        private Asset GetCommunity(Oid communityOid) {
            var query = new Query2(communityOid) {ConsiderDeleted = true};
            query.Select("Name");
            return _svc.Retrieve(query).Assets[0];
        }

        /// <summary>
        /// Unlike the other lookups, this query does not set ConsiderDeleted.
        /// </summary>
        private Asset GetMember(Oid memberOid) {
            var query = new Query2(memberOid);
            query.Select("Name");
            return _svc.Retrieve(query).Assets[0];
        }

        /// <summary>
        /// Queries over the actor's own asset type. The filter keeps members that are not inactive,
        /// that follow the given community and whose ID differs from the actor's. It selects the
        /// three attributes the handlers read.
        /// </summary>
        private AssetList GetCommunityFollowersThatAreNotMe(Oid communityOid, Oid myMemberOid) {
            var query = new Query2(myMemberOid.AssetType);
            query.Filter2.FromToken("IsInactive='False';FollowedCommunities=$Community;ID!=$Member", myMemberOid.AssetType);
            query.FilterContext.Add("$Community", communityOid);
            query.FilterContext.Add("$Member", myMemberOid);
            query.Select("Name");
            query.Select("Email");
            query.Select("NotifyViaEmail");
            return _svc.Retrieve(query).Assets;
        }

        /// <summary>
        /// Include on the "Topics" attribute returns the communities whose Topics contain the given
        /// topic. An empty result makes the caller's ForEach do nothing.
        /// </summary>
        private AssetList GetCommunitiesByTopic(Oid topicOid, IAssetType communityAssetType) {
            var query = new Query2(communityAssetType);
            var topicAttribute = communityAssetType.GetAttributeDefinition("Topics");
            query.Filter.Include(topicAttribute, topicOid);
            query.Select("Name");
            return _svc.Retrieve(query).Assets;
        }

        /// <summary>
        /// An address that fails IsValid is skipped silently; the application message posted
        /// separately is unaffected.
        /// </summary>
        private void SendSmtpMessage(string recipientName, string recipientEmail, IDictionary<string, string> messageContents) {
            var recipient = new EmailAddress(recipientEmail, recipientName);
            if (!recipient.IsValid())
                return;
            // The formatter builds the message from the configured agent email address, the
            // contents and the recipient.
            var msg = _formatter.CommunityChangedMessage(_config.AgentEmail(), messageContents, recipient);
            _gateway.Send(msg);
        }

        /// <summary>
        /// Creates a Message with one recipient, takes its Name from "Subject" and its HTML-encoded
        /// Description from "Content". Both keys must be present, or the indexer throws
        /// KeyNotFoundException. Receipts are created after Save, using the saved message's Oid.
        /// </summary>
        private void SendApplicationMessage(Oid recipientOid, IDictionary<string, string> messageContents) {
            var assetType = _meta.GetAssetType("Message");
            var newMessage = new StandardAsset(assetType);
            newMessage.AddAttributeValue(assetType.GetAttributeDefinition("Recipients"), recipientOid);
            newMessage.SetAttributeValue(assetType.GetAttributeDefinition("Name"),
                messageContents["Subject"]);
            newMessage.SetAttributeValue(assetType.GetAttributeDefinition("Description"),
                HttpUtility.HtmlEncode(messageContents["Content"]));
            _svc.Save(newMessage);
            _receiptGenerator.CreateReceiptsFor(newMessage.Oid, new OidCollection {recipientOid}, _svc);
        }
    }
}
