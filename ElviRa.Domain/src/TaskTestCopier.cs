/*
 * Copies the Task and Test workitems among a set of oids under one new parent. Each copy is made
 * by a WorkitemCopier, whose NewAssetCreated event this class handles to set the new asset's
 * Workitem.Parent to the parent given to the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain {
	public class TaskTestCopier {
		private readonly IMetaModel _meta;
		private readonly IServices _services;
		private readonly Oid _newParent;
		private readonly WorkitemCopier _workitemCopier;
		private readonly IAttributeDefinition _workitemParent;

		public TaskTestCopier(Oid newParent, IServices services, IMetaModel meta) {
			_services = services;
			_meta = meta;
			_newParent = newParent;
			_workitemCopier = new WorkitemCopier(SaveReason.CopyWorkitem);
			// Subscribed once per instance, so every copy this copier makes gets the same parent.
			_workitemCopier.NewAssetCreated += OnNewAssetCreated;
			_workitemParent = _meta.GetAttributeDefinition("Workitem.Parent");
		}

		private void OnNewAssetCreated(object sender, AssetCreatedEventArgs args) {
			args.NewAsset.SetAttributeValue(_workitemParent, _newParent);
		}

		public void Copy(IEnumerable<Oid> oids) {
			// Oids of any other asset type are skipped without error.
			foreach (var oid in oids.Where(TheyAreTasksAndTests))
				_workitemCopier.CopyAsset(oid, _services, _meta, "Copy");
		}

		private bool TheyAreTasksAndTests(Oid oid) {
			return oid.AssetType == _meta.GetAssetType("Task") || oid.AssetType == _meta.GetAssetType("Test");
		}
	}
}
