/*
 * Read-only display for a publication. The text links to the Published controller's Index action
 * with the payload Guid as its id, and the link opens in a new window. Publication.Payload is
 * added to the base attribute selection so the payload is loaded for rendering.
 */
using System;
using System.Web;
using static ElviRa.DB;
using ElviRa.Meta;
using ElviRa.Web.Controls;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web.ControlManager.Controls
{
    public class PublicationPayloadLink : StruckThroughWhenClosedText
    {
        private readonly IUrlResolver _urlresolver;
        private readonly IMetaModel _metaModel;
        public PublicationPayloadLink(IUrlResolver urlresolver, IScriptSite scriptSite, ILocalizer localizer, IMetaModel metaModel, IUpdaterSite updaterSite)
            : base(scriptSite, localizer, updaterSite)
        {
            _urlresolver = urlresolver;
            _metaModel = metaModel;
        }

        protected override V1ControlRenderer CreateReadonlyControl(ControlInfo info)
        {
            // The unboxing cast needs the attribute to hold a Guid; a null or differently typed
            // value throws here.
            var payload = (Guid)info.Asset.GetAttributeValue("Payload");
            // The anonymous object becomes the route values, so the Guid travels as the action's
            // id parameter.
            var payloadaddress = _urlresolver.MvcAction("Index", "Published", new { id = payload });
            // Only the link text is HTML-encoded; the href is the resolved action URL as returned.
            return new V1Link("link") {
                                Href = payloadaddress,
                                Target = "_blank",
                                Text = HttpUtility.HtmlEncode(GetText(info))
                            };
        }

        public override AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo)
        {
            return new AttributeSelection(base.GetNeededAttributes(dietInfo))
                       {
                           _metaModel.GetAttributeDefinition("Publication.Payload")
                       };
        }
    }
}
