/*
 * A text control whose editable text box also calls the V1.Widgets.PrependWithLabel client
 * function, with the box and a fixed prefix, on each change.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Util;

namespace ElviRa.Web.ControlManager.Controls
{
	public class AssetTypeNameText : Text
	{
		public AssetTypeNameText(IScriptSite scriptSite, ILocalizer localizer, IUpdaterSite updaterSite) : base(scriptSite, localizer, updaterSite) { }

		protected override void RegisterScript(ControlInfo info, V1TextBox tb) {
			base.RegisterScript(info, tb);
			// This keeps the base updater registration and then adds the client change handler.
			Widget.HookEvent(tb, "change", "V1.Widgets.PrependWithLabel(this,'Custom_')");
		}
	}
}
