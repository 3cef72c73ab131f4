/*
 * Abstract base for text controls that mark closed assets. It supplies a style name and closed and
 * deleted checks. When the asset type has inactive and deleted attribute definitions, it adds them
 * to the selection from Text so those checks can read them.
 */
using ElviRa.Web.Util;
namespace ElviRa.Web.ControlManager.Controls
{
	public abstract class StruckThroughWhenClosedText : Text
	{
		protected const string StruckThrough = "disabledname";

		protected StruckThroughWhenClosedText(IScriptSite scriptSite, ILocalizer localizer, IUpdaterSite updaterSite) : base(scriptSite, localizer, updaterSite) {}

		protected virtual bool GetClosed(ControlInfo info) {
			return Helper.IsAssetClosed(info.Asset);
		}
		protected virtual bool GetDeleted(ControlInfo info)
		{
			return Helper.IsDeleted(info.Asset);
		}

		public override AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo) {
			// Text builds a new selection on every call, so adding to it here changes no shared
			// state.
			AttributeSelection neededByBase = base.GetNeededAttributes(dietInfo);
			IAttributeDefinition inactiveAttrDef;
			if (Helper.GetInactiveAttributeDefinition(dietInfo.AttributeDefinition.AssetType, out inactiveAttrDef)) {
				neededByBase.Add(inactiveAttrDef);
			}
			IAttributeDefinition deletedAttrDef;
			if (Helper.GetDeletedAttributeDefinition(dietInfo.AttributeDefinition.AssetType, out deletedAttrDef))
			{
				neededByBase.Add(deletedAttrDef);
			}
			return neededByBase;
		}
	}
}
