/*
 * Maps a workitem with its count of open blocking issues, read through one of two attribute paths,
 * and names the blocked relation for its asset type.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models {
    [AssetType("Workitem")]
    public class BlockedItem : DTO {
        private int _blockingIssueCount = 0;

        [AttributeDefinition("PrimaryWorkitem.BlockingIssues[AssetState!='Closed'].@Count", "Epic.BlockingIssues[AssetState!='Closed'].@Count")]
        public int BlockingIssueCount {
            get { return _blockingIssueCount; }
            // Keeps the first nonzero value written, so a later zero from the other path can't
            // overwrite it.
            set { _blockingIssueCount = (_blockingIssueCount == 0) ? value : _blockingIssueCount; }
        }

        public string BlockedAttributeDefinition {
            get {
                return (AssetType == "Epic") ? "BlockedEpics" : "BlockedPrimaryWorkitems";
            }
        }
    }
}
