/*
 * Makes an application public and gives its ownership to the logged-in member. It does this by
 * saving a new StandardAsset built from the oid with just those two attributes set.
 */
using ElviRa.Meta;

namespace ElviRa.Operations
{
    public class PromoteApplication : BaseOperationExecutor
    {
        public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment)
        {
            return Promote(oid, svc, MetaModel, changeComment);
        }

        protected object Promote (Oid oid, IServices svc, IMetaModel meta, string changeComment)
        {
            IAttributeDefinition isPublic = meta.GetAttributeDefinition("Application.IsPublic");
            IAttributeDefinition owner = meta.GetAttributeDefinition("Application.Owner");

            // No current values are retrieved first; the asset carries only the oid and the two
            // values set below.
            Asset assetToPromote = new StandardAsset(oid);

            assetToPromote.SetAttributeValue(isPublic, true);
            assetToPromote.SetAttributeValue(owner, svc.LoggedIn);
            return svc.Save(assetToPromote, Services.SaveReason.ExecuteOperation, changeComment);
        }
    }
}
