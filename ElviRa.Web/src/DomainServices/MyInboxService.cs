/*
 * Counts message receipts that are deletable and whose recipient is the current user. The query
 * runs once in the constructor and GetCount returns that cached value, while GetTotalAssetCount
 * runs the query again on each call.
 */
namespace ElviRa.Web.DomainServices
{
    public class MyInboxService : IMyInboxService
    {
        private readonly int _messageCount;
        public MyInboxService()
        {
            _messageCount = GetTotalAssetCount();
        }
        public int GetTotalAssetCount()
        {
            IAssetType messageReceipt = Helper.ToAssetType("MessageReceipt");

            var query = new Query2(messageReceipt);
            query.Filter2.FromToken("IsDeletable='true'", messageReceipt);
            query.Filter2.FromToken("Recipient.IsSelf='true'", messageReceipt);

            var queryResult = Global.ServicesFrontEnd.Retrieve(query);
            var returnObj = queryResult.Assets.Count;

            return returnObj;
        }
        public int GetCount()
        {
            return _messageCount;
        }
    }
}
