/*
 * Reactivates a team by saving a bare asset that holds only its oid, with AssetState set to Active
 * and the given change comment. The args are not read, and the save result is returned.
 */
using System.Collections;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain.Operations
{
    public class ReactivateTeam : BaseOperationExecutor
    {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment)
        {
            IAttributeDefinition assetState = MetaModel.GetAttributeDefinition("Team.AssetState");

            var asset = new StandardAsset(oid);
            asset.SetCalculatedAttribute(assetState, AssetState.Active);

            return svc.Save(asset, SaveReason.ExecuteOperation, changeComment);
        }
    }
}
