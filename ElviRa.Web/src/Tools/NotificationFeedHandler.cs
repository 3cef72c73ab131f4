/*
 * Serves one feed request in two steps: InternalInitialize reads the type from the query string
 * into _feedType, which both ContentType and the choice of writer then read, and
 * InternalProcessRequest queries the receipts and writes them. The feed header goes through the
 * feed writer and is flushed, then each receipt is written by a fresh item writer on the same
 * Response.Output, and the feed writer closes the document last. Both formats go through the same
 * calls; only the writer behind INotificationFeedWriter differs.
 */
using System;
using ElviRa.Web.Feed;
using ElviRa.Web.Util;

namespace ElviRa.Web.Tools {
    /// <summary>
    /// URL handler "~/notificationfeed.v1?type=RSS|ATOM": the logged-in member's notifications
    /// (the message receipts of their inbox), newest first, as an RSS or Atom feed. The feed URL
    /// carries the member's ticket, so a feed reader is logged in as that member.
    /// </summary>
    public class NotificationFeedHandler : BaseHandler {
        private const string BaseUrl = "~/notificationfeed.v1";
        /// <summary>
        /// Page size of the query, capping the feed at the newest fifty receipts.
        /// </summary>
        private const int ItemCount = 50;

        private NotificationFeedType _feedType;

        public static string GetFeedURLForCurrentUser(NotificationFeedType feedType) {
            return Security.AddTicketToUrl(FeedUrl(feedType).ToString());
        }

        private static V1Url FeedUrl(NotificationFeedType feedType) {
            var url = new V1Url(BaseUrl);
            url.SetParameter("type", feedType.ToString());
            return url;
        }

        public override string ContentType => _feedType == NotificationFeedType.ATOM ? "application/atom+xml" : "application/rss+xml";

        /// <summary>
        /// Any type other than ATOM gives RSS.
        /// </summary>
        protected override void InternalInitialize() {
            // The comparison ignores case: "atom" or "Atom" give ATOM, while "rss", "xml" or a
            // missing parameter give RSS.
            _feedType = string.Equals(Request.QueryString["type"], "ATOM", StringComparison.OrdinalIgnoreCase)
                ? NotificationFeedType.ATOM
                : NotificationFeedType.RSS;
        }

        protected override void InternalProcessRequest() {
            IAssetType receiptType = MetaModel.GetAssetType("MessageReceipt");
            IAttributeDefinition subject = receiptType.GetAttributeDefinition("Subject");
            IAttributeDefinition createDate = receiptType.GetAttributeDefinition("CreateDate");
            // The dotted names follow CreatedBy to the creator, so the one query also brings each
            // receipt's author name and e-mail.
            IAttributeDefinition authorName = receiptType.GetAttributeDefinition("CreatedBy.Name");
            IAttributeDefinition authorEmail = receiptType.GetAttributeDefinition("CreatedBy.Email");

            var query = new Query2(receiptType);
            query.Select(subject);
            query.Select(createDate);
            query.Select(authorName);
            query.Select(authorEmail);
            query.Filter2.FromToken("Recipient.IsSelf='true'", receiptType);
            // Newest first with a first page of ItemCount, so receipts[0] is the newest receipt.
            query.OrderBy = new OrderBy(createDate, Order.Descending);
            query.Paging = new Paging(0, ItemCount);
            var receipts = Global.ServicesFrontEnd.Retrieve(query).Assets;

            INotificationFeedWriter feed = _feedType == NotificationFeedType.ATOM
                ? new AtomNotificationFeedWriter(Response.Output)
                : new RssNotificationFeedWriter(Response.Output);

            var title = Global.Loc.Resolve(receiptType.DisplayName);
            feed.WriteStart();
            feed.WriteTitle(title);
            feed.WriteDescription(title);
            feed.WriteLink(PermaLinkHelper.GetV1Url("MyInboxPage").FullUri.AbsoluteUri);
            // The feed's own address without the ticket, so the ID stays the same across logins.
            feed.WriteID(FeedUrl(_feedType).FullUri.AbsoluteUri);
            // The feed's date is that of the newest receipt; with no receipts, or no create date
            // on it, the current UTC time is used.
            feed.WriteUpdatedDate(receipts.Count > 0 ? receipts[0].GetAttributeValueOrDefault(createDate, DateTime.UtcNow) : DateTime.UtcNow);
            // Item writers are separate XmlWriters on Response.Output, so a header still buffered
            // here would otherwise land after the entries.
            feed.Flush();

            foreach (Asset receipt in receipts) {
                var link = AssetPermalinkResolver.GetAbsoluteURLForAsset(receipt.Oid.Momentless);
                var item = feed.CreateItem(Response.Output);
                item.WriteStart();
                item.WriteTitle(receipt.GetAttributeValueOrDefault(subject, string.Empty));
                item.WriteLink(link);
                // The permalink doubles as the entry ID, so a receipt keeps the same ID across
                // fetches.
                item.WriteID(link);
                // A missing e-mail becomes the empty string, which both item writers treat as no
                // address.
                item.WriteAuthor(receipt.GetAttributeValueOrDefault(authorName, string.Empty), receipt.GetAttributeValueOrDefault(authorEmail, string.Empty));
                item.WriteUpdatedDate(receipt.GetAttributeValueOrDefault(createDate, DateTime.UtcNow));
                item.WriteEnd();
            }

            feed.WriteEnd();
            // WriteEnd leaves the closing tags in the XmlWriter's buffer; this flush writes them
            // out, as the feed writer is not disposed here.
            feed.Flush();
        }
    }
}
