using System;
using ElviRa.Meta;

namespace ElviRa.Operations {
    internal class PrimaryWorkitemSplitter: WorkitemCopier {
        /// <summary>
        /// Attribute names that are read and written on both the original and the new asset.
        /// </summary>
        private const string ToDo = "ToDo";
        private const string DetailEstimate = "DetailEstimate";
        private const string Estimate = "Estimate";

        protected override DeepCopy[] DeepCopyItems { get { return _deepcopy; } }

        private readonly DeepCopy[] _deepcopy;

        public PrimaryWorkitemSplitter() : base(Services.SaveReason.SplitPrimaryWorkitem) {
            _deepcopy = new[] {
                new DeepCopy("Workitem.Children[AssetState!='Closed']", new PrimaryWorkitemChildrenSplitter(Reason)),
                new DeepCopy("Workitem.Links", new AssetCopier(Reason)),
                new DeepCopy("Workitem.Attachments", new AssetCopier(Reason))
            };
        }

        protected override void ProcessOriginalAsset(Asset origasset, IServices svc, string changeComment) {
            var origEstimate = new DB.Real(origasset.GetAttribute(DetailEstimate).Value);
            var origToDo = new DB.Real(origasset.GetAttribute(ToDo).Value);
            if(!origEstimate.IsNull && !origToDo.IsNull) {
                var newValue = Math.Max(0, origEstimate.ToDouble() - origToDo.ToDouble());
                origasset.SetAttributeValue(DetailEstimate, newValue);
            }
            
            if(!origToDo.IsNull) {
                origasset.SetAttributeValue(ToDo, 0d);
            }

            //Reset Estimate for old asset
            origasset.SetAttributeValue(Estimate, 0d);
            
            // The original is saved here, with no change comment, before the base processing runs.
            svc.Save(origasset, Reason, null);

            base.ProcessOriginalAsset(origasset, svc, changeComment);
        }

        protected override void ProcessNewAsset(Asset origasset, Asset newasset, IServices svc, IMetaModel meta) {
            newasset.SetAttributeValue("SplitFrom", origasset.Oid.Momentless);
            newasset.SetAttributeValue("Timebox", GetNextIteration(origasset, svc, meta));
            newasset.SetAttributeValue(DetailEstimate, origasset.GetAttribute(ToDo).Value);
            //Copying Estimate to New Asset
            newasset.SetAttributeValue(Estimate, origasset.GetAttribute(Estimate).Value);
            
            base.ProcessNewAsset(origasset, newasset, svc, meta);
        }

        /// <summary>
        /// Lists the open timeboxes of the workitem's schedule by ascending end date and returns
        /// the one that follows the workitem's current timebox.
        /// </summary>
        private static object GetNextIteration(Asset asset, IServices svc, IMetaModel meta) {
            IAttributeDefinition timeboxAttribute = meta.GetAttributeDefinition("Workitem.Timebox");
            IAttributeDefinition endDateAttribute = meta.GetAttributeDefinition("Timebox.EndDate");
            IAttributeDefinition timeboxesAttribute =
                meta.GetAttributeDefinition("Workitem.Timebox.Schedule.Timeboxes");
            IAttributeDefinition assetStateAttribute = meta.GetAttributeDefinition("Timebox.AssetState");
            IQuery2 query = new Query2(asset.Oid.Momentless, timeboxesAttribute, false);
            query.Filter.Exclude(assetStateAttribute, AssetState.Closed);
            query.OrderBy = new OrderBy(endDateAttribute, Order.Ascending);
            QueryResult result = svc.Retrieve(query);
            var timebox = (Oid)asset.GetAttribute(timeboxAttribute).Value;
            // Example: open timeboxes A, B and C with current B give index 1 and return C; current
            // C gives index 2, the last one, and returns DB.Null.
            int index = result.Assets.IndexOf(timebox);
            // none for current asset or no iterations, or no iterations left
            return index == -1 || index >= result.Assets.Count - 1
                ? DB.Null
                // return the next in list
                : result.Assets[index + 1].Oid;
        }
    }
}
