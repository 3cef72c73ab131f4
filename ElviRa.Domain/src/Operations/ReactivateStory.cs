/*
 * Reopens a story by saving a bare asset that holds only its oid, with AssetState set to Future
 * and the given change comment. The args are not read, and the save result is returned.
 */
using System.Collections;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain.Operations
{
    public class ReactivateStory : BaseOperationExecutor
    {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment)
        {
            IAttributeDefinition assetState = MetaModel.GetAttributeDefinition("Story.AssetState");

            var asset = new StandardAsset(oid);
            asset.SetCalculatedAttribute(assetState, AssetState.Future);

            return svc.Save(asset, SaveReason.ExecuteOperation, changeComment);
        }
    }
}
