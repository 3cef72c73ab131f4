using System.Collections;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain.Operations
{
    public class InactivateTeam : BaseOperationExecutor
    {
        /// <summary>
        /// Closes a team by setting its state to Closed; the team record is kept.
        /// </summary>
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment)
        {
            IAttributeDefinition assetState = MetaModel.GetAttributeDefinition("Team.AssetState");

            var asset = new StandardAsset(oid);
            asset.SetCalculatedAttribute(assetState, AssetState.Closed);

            return svc.Save(asset, SaveReason.ExecuteOperation, changeComment);
        }
    }
}
