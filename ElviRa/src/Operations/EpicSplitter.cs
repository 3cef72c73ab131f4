/*
 * Splits an epic through the WorkitemCopier pipeline under SaveReason.SplitEpic. The constructor
 * pairs each related path with the copier for its items. Children and subs that pass the
 * AssetState conditions on the item and on its scope go to EpicWorkitemSplitter, which re-points
 * their Workitem.Parent or Workitem.Super instead of copying them. Links and attachments are
 * copied with a plain AssetCopier.
 */
using ElviRa.Meta;

namespace ElviRa.Operations {
    internal class EpicSplitter:WorkitemCopier {
        private readonly DeepCopy[] _deepcopy;
        protected override DeepCopy[] DeepCopyItems { get { return _deepcopy; } }

        public EpicSplitter() : base(Services.SaveReason.SplitEpic) {
            _deepcopy = new[] {
                new DeepCopy("Workitem.Children[AssetState!='Closed';Scope.AssetState!='Closed']",
                    new EpicWorkitemSplitter("Workitem.Parent", Reason)),
                new DeepCopy("Workitem.Subs[AssetState!='Closed';Scope.AssetState!='Closed']",
                    new EpicWorkitemSplitter("Workitem.Super", Reason)),
                new DeepCopy("Workitem.Links", new AssetCopier(Reason)),
                new DeepCopy("Workitem.Attachments", new AssetCopier(Reason))
            };
        }

        public override void CheckCopyAsset(Asset asset) {
            if(!asset.Can("Split")) {
                throw new DataException("Violation'CannotSplitEpic");
            }
        }

        /// <summary>
        /// Adds the Split operation's validator attribute to the retrieval query; Split is the same
        /// operation that CheckCopyAsset asks about.
        /// </summary>
        public override void AddMoreSelection(Oid oid, IQuery2 q) {
            q.Select(oid.AssetType.GetOperation("Split").ValidatorAttribute);
        }

        protected override void ProcessNewAsset(Asset origasset, Asset newasset, IServices svc, IMetaModel meta) {
            // Records the original as SplitFrom, using its Momentless oid, before the shared
            // workitem processing runs.
            newasset.SetAttributeValue("SplitFrom", origasset.Oid.Momentless);
            base.ProcessNewAsset(origasset, newasset, svc, meta);
        }
    }
}
