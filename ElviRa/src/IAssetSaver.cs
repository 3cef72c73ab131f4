/*
 * Contract for saving assets one at a time, with an optional reason and change comment, or as a
 * batch.
 */
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa {
	public interface IAssetSaver {
		Oid Save(Asset asset, string changecomment);
		Oid Save(Asset asset, SaveReason reason, string changecomment);
		Oid Save(Asset asset);
		IBatchSave SaveBatch(SaveReason reason = SaveReason.SaveAsset, string changecomment = null);
	}
}
