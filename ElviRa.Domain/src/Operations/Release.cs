/*
 * Closes or reopens a release by writing an AssetState into its Release.AssetState attribute and
 * saving. Inactivation writes Closed and reactivation writes Active. Unlike the budget and
 * strategic theme variants, SetState takes the shared AssetState enum and is an instance method.
 */
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain.Operations {
	public abstract class ReleaseOperation : BaseOperationExecutor {
		protected object SetState(AssetState state, Oid oid, IServices svc, IMetaModel meta, string changeComment) {
			IAttributeDefinition releaseState = meta.GetAttributeDefinition("Release.AssetState");
			// The asset is built from the oid alone, and only the state attribute is set on it.
			Asset release = new StandardAsset(oid);
			release.SetCalculatedAttribute(releaseState, state);
			// Both directions save with SaveReason.DeleteAsset.
			return svc.Save(release, SaveReason.DeleteAsset, changeComment);
		}
	}

	public class InactivateRelease : ReleaseOperation {
		public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment) {
			return SetState(AssetState.Closed, oid, svc, MetaModel, changeComment);
		}
	}

	public class ReactivateRelease : ReleaseOperation {
		public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment) {
			return SetState(AssetState.Active, oid, svc, MetaModel, changeComment);
		}
	}
}
