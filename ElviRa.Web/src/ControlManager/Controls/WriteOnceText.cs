/*
 * A text control that is editable only while the asset's Oid is null; otherwise it shows the value
 * read-only.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.ControlManager.Controls
{
	public class WriteOnceText : Text
	{
		public WriteOnceText(IScriptSite scriptSite, ILocalizer localizer, IUpdaterSite updaterSite) : base(scriptSite, localizer, updaterSite) {}
		public override bool IsEditable(ControlInfo info) { return info.Asset.Oid.IsNull && base.IsEditable(info);	}
	}
}
