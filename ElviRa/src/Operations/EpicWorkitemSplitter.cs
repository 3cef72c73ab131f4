/*
 * Handles an epic's child or sub during a split by re-pointing it rather than copying it.
 * CopyAsset forwards to UpdateOriginAsset, which loads the item's parent attribute, looks up that
 * parent in the replacements map, and saves the item with the replacement parent. The attribute
 * path comes from the constructor, so one class serves both Workitem.Parent and Workitem.Super.
 */
using System;
using System.Collections.Generic;
using ElviRa.Meta;

namespace ElviRa.Operations {
    internal class EpicWorkitemSplitter : WorkitemCopier {
        private readonly string _parentAttribute;

        public EpicWorkitemSplitter(string parentAttribute, Services.SaveReason reason) : base(reason) {
            _parentAttribute = parentAttribute;
        }

        public override void CheckCopyAsset(Asset asset) { }

        public override object CopyAsset(Oid oid, IDictionary<object, object> replacements, IServices svc, IMetaModel meta, string changeComment) {
            return UpdateOriginAsset(meta.GetAttributeDefinition(_parentAttribute), oid, replacements, svc, Reason);
        }

        public object UpdateOriginAsset(IAttributeDefinition workitemParentAttdef, Oid origAssetOid, IDictionary<object, object> replacements, IServices svc, Services.SaveReason reason) {
            var q = new Query2(origAssetOid);
            q.Select(workitemParentAttdef);
            var r = svc.Retrieve(q);
            if (r.Assets.Count < 1) {
                throw new DataException("No such asset to copy: '" + origAssetOid + "'");
            }

            var oldAsset = r.Assets[0];
            var oldParent = ((Oid)oldAsset.GetAttribute(workitemParentAttdef).Value);
            // The indexer throws KeyNotFoundException when the old parent has no entry in
            // replacements. The cast throws when the entry is present but is not an Oid.
            var newParent = (Oid)replacements[oldParent];
            oldAsset.SetAttributeValue(workitemParentAttdef, newParent);
            svc.Save(oldAsset, reason, null);
            return null;
        }
    }
}
