/*
 * Renders a link with configured text that opens a popup window on click, pointed at a configured
 * page and at the row asset's context.
 */
using ElviRa.Profile;
using ElviRa.Web.Controls;
using ElviRa.ServiceLocator;

namespace ElviRa.Web {
    public class PopupLinkColumn : CustomColumnTerm {
        public PopupLinkColumn(IProfile config) : base(config, "Assets") {
            Title = Config["Title"].Value;
        }

        public override V1ControlRenderer GetCellContents(CellArguments args) {
            var url = new V1Url();
            // Control names another entry in this column's profile, and that entry's Path becomes
            // the Page parameter.
            url.SetParameter("Page", Config[Config["Control"].Value].Path);
            url.SetParameter("AssetContext", args.Asset.Oid.Token);

            var link = new V1Link{Text = Config["Text"].Value};
            Widget.HookEvent(link, "click", ScriptSite.FormatScript("V1.Widgets.PopWindow(#,event)", url.ToString()));
            return link;
        }
    }
}
