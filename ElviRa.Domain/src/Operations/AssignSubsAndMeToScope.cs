using ElviRa.Meta;

namespace ElviRa.Domain.Operations
{
    public class AssignSubsAndMeToScope : BaseOperationExecutor
    {
        public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment) {

            // Only items still in the epic's current scope are moved.
            Oid epicScope = GetEpicScope(oid, svc);
            
            IAssetType workitem = MetaModel.GetAssetType("Workitem");
            Query2 query = new Query2(workitem);
            // SuperMeAndUp matches this item and its descendants; closed items are excluded.
            query.Filter2.AddOperatorTerm(OpType.And, true, workitem.GetAttributeDefinition("SuperMeAndUp"), oid);
            query.Filter2.AddOperatorTerm(OpType.And, true, workitem.GetAttributeDefinition("Scope"), epicScope);
            query.Filter2.AddOperatorTerm(OpType.And, false, workitem.GetAttributeDefinition("AssetState"), AssetState.Closed);
            AssetList assets = svc.Retrieve(query).Assets;

            // could do this as a batch, but want to save the whole hierarchy in order so that the
            // dependant conversion logic works properly
            foreach (Asset asset in assets) {
                // destinationScope is AnyType always expected to be a scope
                asset.SetAttributeValue("Scope", args["Scope"]);
                // Each item is saved on its own and in query order, so parent logic sees changes
                // already applied.
                svc.Save(asset);
            }
            return null;
        }

        private Oid GetEpicScope(Oid oid, IServices svc) {
            Query2 query = new Query2(oid);
            query.Select("Scope");
            // The cast fails if the asset has no scope.
            return (Oid) svc.Retrieve(query).GetOnlyAsset().GetAttributeValue("Scope");
        }
    }
}
