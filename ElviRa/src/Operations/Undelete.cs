/*
 * Restores a deleted asset by reading its most recent matching historical AssetState and saving
 * that value back under SaveReason.Undelete. When no change comment is given, "Undeleted" is used.
 */
using System.Collections;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Operations {
    public class Undelete : BaseOperationExecutor {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {

            var assetState = GetAssetStatePriorToDeletion(oid, svc);

            var asset = new StandardAsset(oid);
            asset.SetCalculatedAttribute("AssetState", assetState);
            var comment = string.IsNullOrEmpty(changeComment) ? "Undeleted" : changeComment;
            return svc.Save(asset, SaveReason.Undelete, comment);
        }

        private static byte GetAssetStatePriorToDeletion(Oid oid, IServices svc) {
            // The query includes deleted and historical rows, orders them newest Moment first, and
            // keeps only a single-row first page, so the result is the latest state that matches
            // the filter.
            var q = new Query2(oid){
                ConsiderDeleted = true,
                IsHistorical = true,
                OrderBy = OrderBy.FromToken("-Moment", oid.AssetType),
                Paging = new Paging(0, 1)
            };
            q.Select("AssetState");
            q.Filter2.FromToken("AssetState!='Dead'|AssetState='200'|AssetState='209'", oid.AssetType);

            var result = svc.Retrieve(q);
            // When no history matches, the state falls back to AssetState.Active.
            return (byte)(result.Assets.Count > 0 ? result.Assets[0].GetAttributeValue("AssetState") : AssetState.Active);
        }
    }
}
