/*
 * Inactivates or reactivates a strategic theme by writing a StrategicThemeState into its
 * StrategicTheme.AssetState attribute and saving. The two concrete operations pass Inactive or
 * Active to the shared static SetState.
 */
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain.Operations {
	public abstract class StrategicThemeOperation : BaseOperationExecutor {
		protected static object SetState(StrategicThemeState state, Oid oid, IServices svc, IMetaModel meta, string changeComment) {
			IAttributeDefinition strategicThemeState = meta.GetAttributeDefinition("StrategicTheme.AssetState");
			// The asset is built from the oid alone, and only the state attribute is set on it.
			Asset strategicTheme = new StandardAsset(oid);
			strategicTheme.SetCalculatedAttribute(strategicThemeState, state);
			// Both inactivation and reactivation save with SaveReason.DeleteAsset, as the budget
			// operations do.
			return svc.Save(strategicTheme, SaveReason.DeleteAsset, changeComment);
		}
	}

	public class InactivateStrategicTheme : StrategicThemeOperation {
		public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment) {
			return SetState(StrategicThemeState.Inactive, oid, svc, MetaModel, changeComment);
		}
	}

	public class ReactivateStrategicTheme : StrategicThemeOperation {
		public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment) {
			return SetState(StrategicThemeState.Active, oid, svc, MetaModel, changeComment);
		}
	}
}
