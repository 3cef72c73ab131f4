/*
 * Soft-deletes the asset by saving its calculated AssetState as Deleted with the caller's change
 * comment. The record itself is not removed.
 */
using System.Collections;
using ElviRa.Meta;

namespace ElviRa.Domain.Operations {
    public class DeleteCalendarEvent : BaseOperationExecutor {
		public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
			StandardAsset s = new StandardAsset(oid);
			s.SetCalculatedAttribute("AssetState", AssetState.Deleted);
			return svc.Save(s, changeComment);
		}
	}
}
