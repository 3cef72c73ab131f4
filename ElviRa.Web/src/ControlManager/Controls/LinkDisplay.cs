using System.Web;
using static ElviRa.DB;
using ElviRa.Meta;
using ElviRa.Web.Controls;
using ElviRa.Web.Util;

namespace ElviRa.Web.ControlManager.Controls
{
    /// <summary>
    /// Read-only display for a Link asset. The text from the base class becomes an anchor that
    /// opens in a new window and is struck through when the asset is closed. Link.URL is added to
    /// the base attribute selection so the URL is loaded for rendering.
    /// </summary>
    public class LinkDisplay : StruckThroughWhenClosedText
    {
        private readonly IMetaModel _metaModel;

        public LinkDisplay(IScriptSite scriptSite, ILocalizer localizer, IMetaModel metaModel, IUpdaterSite updaterSite)
            : base(scriptSite, localizer, updaterSite)
        {
            _metaModel = metaModel;
        }

        protected override V1ControlRenderer CreateReadonlyControl(ControlInfo info)
        {
            string url = info.Asset.GetAttributeValue("URL").ToString();
            // The text is HTML-encoded before it is set on the link.
            var link = new V1Link("link") {Text = HttpUtility.HtmlEncode(GetText(info))};
            // When SafeUrlHelper rejects the URL, the anchor keeps its text but gets no href and
            // no target.
            if (SafeUrlHelper.IsSafe(url))
            {
                link.Href = url;
                link.Target = "_blank";
            }

            // Adds the base class's StruckThrough class only when GetClosed reports the asset
            // closed.
            if (GetClosed(info))
            {
                link.AddClass(StruckThrough);
            }

            return link;
        }

        public override AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo)
        {
            return new AttributeSelection(base.GetNeededAttributes(dietInfo))
                       {
                           _metaModel.GetAttributeDefinition("Link.URL")
                       };
        }
    }
}
