/*
 * Applies the closed-asset edit lock to OkrSession assets, reading their state from
 * OkrSession.AssetState.
 */
using ElviRa.Meta;

namespace ElviRa.Domain.Rules
{
    public class ClosedOkrSessionCannotEditExistingValues : ClosedAssetCannotEditExistingValues
    {
        protected override IAttributeDefinition GetAssetStateAttributeDefinition(IMetaModel meta)
        {
            return meta.GetAttributeDefinition("OkrSession.AssetState");
        }
    }
}
