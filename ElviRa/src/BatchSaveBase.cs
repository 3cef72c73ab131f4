/*
 * Turns in-memory asset edits into updates on one batch, runs that batch through the services
 * object, then writes the results back onto the assets. Subclasses build AssetUpdate pairs with
 * CreateAssetUpdate: SingleBatchSave does this once in its constructor, while MultiBatchSave does
 * it on each SaveAsset call. Execute sends the batch and then calls Accept, which copies each
 * update's AssetOid onto its asset and accepts its changes.
 */
using System.Collections.Generic;

namespace ElviRa {
    internal abstract class BatchSaveBase {
	    private readonly IBatch _batch;
	    private readonly ServicesServices _services;

        protected BatchSaveBase(IBatch batch, ServicesServices services) {
			_batch = batch;
			_services = services;
		}

		public IBatch Batch {
			get { return _batch; }
		}

		/// <summary>
		/// Accept runs only after ExecuteUpdateAndProcessResults returns, so an exception there
		/// leaves every asset's pending changes unaccepted.
		/// </summary>
		public void Execute() {
			_services.ExecuteUpdateAndProcessResults(_batch);
			Accept();
		}

		protected abstract void Accept();

		protected AssetUpdate CreateAssetUpdate(Asset asset) {
			EnsureAssetUpdatable(asset);
			// A view-only asset throws before any batch entry is created, so the batch is never
			// touched for it.
			AssetUpdate assetUpdate = new AssetUpdate {Asset = asset, Update = _batch.Update(asset.AssetType, asset.Oid)};
			UpdateAttributes(asset, assetUpdate.Update);
			return assetUpdate;
		}

		private static void EnsureAssetUpdatable(Asset asset) {
			if(asset.IsViewOnly)
				throw new DataException("Cannot save a view-only asset " + asset.Oid.Token);
		}

		private void UpdateAttributes(Asset asset, IBatchUpdate update) {
			foreach(IAttribute attribute in asset.Attributes)
				UpdateAttribute(attribute, update);
		}

		/// <summary>
		/// Unchanged attributes add nothing to the batch. A single-value attribute sends its new
		/// value. A multivalue attribute with assignments does not list values on this asset;
		/// instead, each assigned Oid gets its own update that points its reciprocal relation back
		/// at this asset's OID. Any other multivalue change sends only the removed and added
		/// deltas.
		/// </summary>
		private void UpdateAttribute(IAttribute attribute, IBatchUpdate update) {
			if(!attribute.HasChanged)
				return;

			IAttributeDefinition definition = attribute.Definition;
			if(!definition.IsMultivalue)
				update.SetValue(definition, attribute.NewValue);
			else if(attribute.HasAssigned)
				foreach(Oid newValue in attribute.AssignedValues) {
					IBatchUpdate otherUpdate = _batch.Update(newValue.AssetType, newValue);
					otherUpdate.SetValue(attribute.Definition.ReciprocalRelation, update.OID);
				}
			else
				update.SetValues(definition, false, attribute.RemovedValues, attribute.AddedValues);
		}

		/// <summary>
		/// Keeps each asset next to its batch entry so Accept can read AssetOid from the entry
		/// after the batch has run.
		/// </summary>
		protected struct AssetUpdate {
			public Asset Asset;
			public IBatchUpdate Update;
		}
    }

	internal class SingleBatchSave : BatchSaveBase {
		private readonly AssetUpdate _assetUpdate;

		public SingleBatchSave(IBatch batch, ServicesServices services, Asset asset)
			: base(batch, services) {
			_assetUpdate = CreateAssetUpdate(asset);
		}

		protected override void Accept() {
			// AssetOid is read here, after execution, and replaces the asset's Oid before its
			// changes are accepted.
			_assetUpdate.Asset.Oid = _assetUpdate.Update.AssetOid;
			_assetUpdate.Asset.AcceptChanges();
		}
	}

	internal class MultiBatchSave : BatchSaveBase, Services.IBatchSave {
		private readonly IList<AssetUpdate> _assetUpdates = new List<AssetUpdate>();

		public MultiBatchSave(IBatch batch, ServicesServices services)
			: base(batch, services) { }

		#region IBatchSave implementation
		/// <summary>
		/// Returns the batch entry so callers can add more to it before Execute; each call appends
		/// one pair that Accept later processes.
		/// </summary>
		public IBatchUpdate SaveAsset(Asset asset) {
			AssetUpdate assetUpdate = CreateAssetUpdate(asset);
			_assetUpdates.Add(assetUpdate);
			return assetUpdate.Update;
		}
		#endregion

		protected override void Accept() {
			foreach(AssetUpdate assetUpdate in _assetUpdates) {
				assetUpdate.Asset.Oid = assetUpdate.Update.AssetOid;
				assetUpdate.Asset.AcceptChanges();
			}
		}
	}
}
