using System.Web;
using ElviRa.Web.Controls;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web.ControlManager
{
    /// <summary>
    /// Provides edit mode for singe line of text attribute, read only mode is a link
    /// </summary>
    public class ShowRoomTextLink : Controls.Text
    {
        private readonly IUrlHelper _urlHelper;
        private readonly IUrlResolver _urlResolver;

        public ShowRoomTextLink(IScriptSite scriptSite, ILocalizer localizer, IUpdaterSite updaterSite, IUrlHelper urlHelper, IUrlResolver urlResolver)
            : base(scriptSite, localizer, updaterSite)
        {
            _urlHelper = urlHelper;
            _urlResolver = urlResolver;
        }
        
        protected override V1ControlRenderer CreateReadonlyControl(ControlInfo info)
        {
            string text = GetText(info);
            var oid = info.Asset.Oid;

            // Empty text shows a non-breaking space so the link stays clickable; other text is
            // HTML-encoded.
            string linkText = string.IsNullOrEmpty(text) ? "&nbsp;" : HttpUtility.HtmlEncode(text);

            var control = new V1Link("asset-hover") {
                Text = linkText,
                Href = _urlHelper.Action("Show", oid.AssetType.Token, new { id = oid.Key }),
            };

            control.Attributes["data-hoverhref"] = _urlResolver.HoverPath(oid);
            control.Attributes["data-assettype"] = oid.AssetType.Token;
            control.Attributes["rel"] = oid.Token;

            return control;
        }
    }
}
