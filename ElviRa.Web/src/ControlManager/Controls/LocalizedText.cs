/*
 * A read-only control that treats the stored attribute value as a localization key and shows the
 * resolved string.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.ControlManager.Controls
{
	public class LocalizedText : Text
	{
		public LocalizedText(IScriptSite scriptSite, ILocalizer localizer, IUpdaterSite updaterSite) : base(scriptSite, localizer, updaterSite) { }

		public override string GetText(ControlInfo info) {
			return Localizer.Resolve(base.GetText(info));
		}
		public override bool IsEditable(ControlInfo info) { return false; }
	}
}
