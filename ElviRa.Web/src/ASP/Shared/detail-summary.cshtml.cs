namespace ASP {
    #pragma warning disable 1591
    
    #line hidden
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security;
    using System.Security.Principal;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.WebPages;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using ElviRa.Web;
    
    #line 1 "..\..\Views\Shared\detail-summary.cshtml"
    using ElviRa.Web.Models.Details;
    
    #line default
    #line hidden
    
    #line 2 "..\..\Views\Shared\detail-summary.cshtml"
    using ElviRa.Web.Models;
    
    #line default
    #line hidden
    
    #line 3 "..\..\Views\Shared\detail-summary.cshtml"
    
    #line default
    #line hidden
    
    #line 4 "..\..\Views\Shared\detail-summary.cshtml"
    
    #line default
    #line hidden
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/detail-summary.cshtml")]
    public class _Views_Shared_detail_summary_cshtml : ElviRa.Web.Views.RazorViewPage<
#line 7 "..\..\Views\Shared\detail-summary.cshtml"
                                                                                                                                                                dynamic
    
    #line default
    #line hidden
    > {
        public _Views_Shared_detail_summary_cshtml() {
        }
        public override void Execute() {
WriteLiteral("\r\n");

            
            #line 8 "..\..\Views\Shared\detail-summary.cshtml"
   string subheadingID = (string)ViewData["subheadingID"];
    string subheading = (string)ViewData["subheading"];
    SummaryViewModel assetSummary = (SummaryViewModel)ViewData["assetSummary"];
    TabBarViewModel tabBar = (TabBarViewModel)ViewData["tabBar"];
    string assetSummaryId = (string)ViewData["assetSummaryId"];
    QuickAction quickaction = (QuickAction)ViewData["quickaction"];
    string currentUrl = (string)ViewData["currentUrl"];
    bool showOuterTabbar = (bool)ViewData["showOuterTabbar"];
    bool expressAbout = (bool)ViewData["expressAbout"];
    string infoText = (string) ViewData["infoText"];
    object relations = ViewData["relations"];
    var conversationStream = (ElviRa.Retrieval.PagedResult<ElviRa.Web.Models.Conversations.ConversationViewModel>) ViewData["conversationStream"];
    var conversationSpeaker = (ElviRa.Web.Models.Conversations.ConversationSpeakerViewModel) ViewData["conversationSpeaker"];
    var commitStreamAssetDetailConfig = (ElviRa.Integrations.CommitStream.CommitStreamAssetDetailConfigDTO) ViewData["commitStreamAssetDetailConfig"];
    var getAssetAndChildNumbersUrl = (string) ViewData["getAssetAndChildNumbersUrl"];
    var mentionDetailUrlTemplate = (string) ViewData["mentionDetailUrlTemplate"];
    var deliveryStreamDisplay = ViewData["deliveryStreamDisplay"] != null && (bool) ViewData["deliveryStreamDisplay"];
    var deliveryStreamActionContent = (ElviRa.Web.Models.DeliveryStream.DeliveryStreamActionContent) ViewData["deliveryStreamActionContent"];
    var hideConversations = ViewData["hideConversations"] != null && (bool) ViewData["hideConversations"];

    List<string> DisabledInlineEditAssetList = new List<string> { "Delivery", "Idea", "IdeaUser" };
    bool DisabledInlineEdit = DisabledInlineEditAssetList.Contains(assetSummary.AssetTypeFriendlyName);
    string titleElementName = Guid.NewGuid().ToString();
    string momentedOidToken = assetSummary.Oid.HasMoment ? assetSummary.Oid.Token : assetSummary.OidToken + ":" + assetSummary.Moment;
    
    string TypeColor = assetSummary.ColorName != null && assetSummary.ColorName != "" ? listTypeColor(assetSummary.ColorName) : "default-color";
    
    var isDeliveryProgressEnabled = ViewData["isDeliveryProgressEnabled"];
    var deliveryProgressURL = ViewData["deliveryProgressURL"];
    var deliveryProgressToken = ViewData["deliveryProgressToken"];

    var isEpicDeliveryProgressEnabled = ViewData["isEpicDeliveryProgressEnabled"];
    var epicDeliveryProgressURL = ViewData["epicDeliveryProgressURL"];
    var epicDeliveryProgressRelations = ViewData["epicDeliveryProgressRelations"];

    var continuumProxyURL = ViewData["continuumProxyURL"];
    var deliveryInsightsProxyURL = ViewData["deliveryInsightsProxyURL"];
    var showDeliveryInsights = ViewData["showDeliveryInsights"];

    var appBaseUrl = (string)ViewData["appBaseUrl"];
    var commitStreamPlatformAvailable = (bool)ViewData["commitStreamPlatformAvailable"];
    var oidToken = (string)ViewData["oidToken"];
    var commitStreamProxyUrl = (string)ViewData["commitStreamProxyUrl"];

    var globalStreamId = (string)ViewData["globalStreamId"];
    var assetNumber = (string)ViewData["assetNumber"];
    

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\r\n");

            
            #line 36 "..\..\Views\Shared\detail-summary.cshtml"
  Page.Title = assetSummary.PageTitle;
            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n\r\n");

DefineSection("asset_summary_header", () => {

WriteLiteral("\r\n\r\n\t<!-- Relation links below was here -->\r\n");

});

WriteLiteral("\r\n\r\n");

DefineSection("asset_summary_body", () => {

WriteLiteral("\r\n\r\n");

            
            #line 50 "..\..\Views\Shared\detail-summary.cshtml"
 if (assetSummary.HasSidePanel) {
	Write(Html.Partial("_side-panel", new ViewDataDictionary {
		{ "assetSummary", assetSummary },
		{ "conversationStream", conversationStream },
		{ "conversationSpeaker", conversationSpeaker },
		{ "commitStreamAssetDetailConfig", commitStreamAssetDetailConfig },
		{ "getAssetAndChildNumbersUrl", getAssetAndChildNumbersUrl},
		{ "mentionDetailUrlTemplate", mentionDetailUrlTemplate},
		{ "deliveryStreamDisplay", deliveryStreamDisplay },
		{ "deliveryStreamActionContent", deliveryStreamActionContent },
		{ "hideConversations", hideConversations },
		{ "isDeliveryProgressEnabled", isDeliveryProgressEnabled },
        { "deliveryProgressURL", deliveryProgressURL },
        { "deliveryProgressToken", deliveryProgressToken },
        { "isEpicDeliveryProgressEnabled", isEpicDeliveryProgressEnabled},
        { "epicDeliveryProgressURL", epicDeliveryProgressURL},
        { "epicDeliveryProgressRelations", epicDeliveryProgressRelations},
        { "continuumProxyURL", continuumProxyURL },
        { "deliveryInsightsProxyURL", deliveryInsightsProxyURL },
        { "showDeliveryInsights", showDeliveryInsights },
        { "appBaseUrl", appBaseUrl},
        { "commitStreamPlatformAvailable", commitStreamPlatformAvailable},
        { "oidToken", oidToken},
		{"commitStreamProxyUrl", commitStreamProxyUrl},
		{"globalStreamId", globalStreamId},
		{"assetNumber", assetNumber}
	}));
}

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n\t<div");

WriteAttribute("class", Tuple.Create(" class=\"", 4785), Tuple.Create("\"", 4843)
, Tuple.Create(Tuple.Create("", 4793), Tuple.Create<System.Object, System.Int32>(assetSummary.HasSidePanel ? "main-panel" : null, 4793), false));

WriteLiteral(">\r\n\t\t<!-- Asset Heading div was in _summaryheader.spark -->\r\n\t\t<div");

WriteLiteral(" class=\"asset-heading\"");

WriteLiteral(">\r\n");

				if (subheadingID != "")
				{
WriteLiteral("\t\t\t\t<h1");

WriteLiteral(" class=\"assetheading-template\"");

WriteLiteral("><span");

WriteLiteral(" class=\"selectable\"");

WriteLiteral(">");

Write(subheadingID);

WriteLiteral("</span></h1>\r\n");
				}

WriteLiteral("\t\t\t<span");

WriteLiteral(" id=\'asset-title-mount\'");

WriteAttribute("name", Tuple.Create(" name=\"", 5098), Tuple.Create("\"", 5124)
, Tuple.Create(Tuple.Create("", 5105), Tuple.Create<System.Object, System.Int32>(titleElementName, 5105), false));

WriteLiteral("><h1");

WriteAttribute("class", Tuple.Create(" class=\"", 5129), Tuple.Create("\"", 5230)
, Tuple.Create(Tuple.Create("", 5137), Tuple.Create("title", 5137), true)
, Tuple.Create(Tuple.Create(" ", 5142), Tuple.Create<System.Object, System.Int32>(assetSummary.IsClosed ? "closed" : null, 5143), false)
, Tuple.Create(Tuple.Create(" ", 5185), Tuple.Create<System.Object, System.Int32>(assetSummary.IsDeleted ? "deleted" : null, 5186), false));

WriteLiteral(">");

Write(subheading);

WriteLiteral("</h1></span>\r\n\r\n");

if(!DisabledInlineEdit){
WriteLiteral("\t\t\t\t<script");

WriteLiteral(" type=\'text/javascript\'");

WriteLiteral(">\r\n\t\t\t\t\tV1Next.entryPoints.EditableAssetTitle(\'");

Write(momentedOidToken);

WriteLiteral("\',document.getElementsByName(\'");

Write(titleElementName);

WriteLiteral("\')[0]);\r\n\t\t\t\t</script>\r\n");
}

WriteLiteral("\r\n\t\t</div>\r\n\t\t<div");

WriteLiteral(" class=\"relation-links\"");

WriteLiteral(" data-href=\"");

Write(Url.Action("RelationLinks", new { oidToken = assetSummary.OidToken }));

WriteLiteral("\"");

WriteLiteral(" data-oidToken=\"");

Write(assetSummary.OidToken);

WriteLiteral("\"");

WriteLiteral(">\r\n");

Html.RenderAction("RelationLinks", new { oidToken = assetSummary.OidToken });

WriteLiteral("\r\n\t\t</div>\r\n\t\t<div");

WriteLiteral(" class=\"main-panel-scroller\"");

WriteLiteral(">\r\n");

			if (infoText != ""){
WriteLiteral("\t\t\t\t<svg");

WriteLiteral(" focusable=\"false\"");

WriteLiteral(" class=\"svg-icon info \"");

WriteLiteral(" aria-labelledby=\"title\"");

WriteLiteral(">\r\n\t\t\t\t\t<title>Information</title>\r\n\t\t\t\t\t<use");

WriteLiteral(" xlink:href=\"#info\"");

WriteLiteral(">\r\n\t\t\t\t\t\t<title>Information</title>\r\n\t\t\t\t\t</use>\r\n\t\t\t\t</svg>\r\n");

WriteLiteral("\t\t\t\t<span");

WriteLiteral(" class=\"selectable\"");

WriteLiteral(" style=\"vertical-align:super\"");

WriteLiteral(">");

Write(infoText);

WriteLiteral("</span>\r\n");
			}

WriteLiteral("\t\t\t");

Html.RenderAction("AssetInfo", new { oidToken = assetSummary.OidToken });

WriteLiteral("\r\n\r\n");

			if (!assetSummary.AutoLoadRelations) {
WriteLiteral("\t\t\t\t<div");

WriteLiteral(" class=\"relations not-loaded\"");

WriteLiteral(" data-oid-token=\"");

Write(assetSummary.OidToken);

WriteLiteral("\"");

WriteLiteral(" data-load-from=\"");

Write(Url.Action("Relations", new { oidToken = assetSummary.OidToken }));

WriteLiteral("\"");

WriteLiteral(">\r\n\t\t\t\t\t<a");

WriteLiteral(" class=\"manage-relations\"");

WriteLiteral(">");

Write(l("Link'Manage Relations"));

WriteLiteral("</a>\r\n\t\t\t\t</div>\r\n");
			}
			else {
				Html.RenderAction("Relations", relations);
			}

WriteLiteral("\t\t</div>\r\n\t</div>\r\n\r\n");

});

WriteLiteral("\r\n");

ScriptSite.RegisterOneTimeScript("V1Next.entryPoints.AssetSummary.View", "V1Next.entryPoints.AssetSummary.View.Initialize()");
ScriptSite.RegisterIsolatedScript(string.Format("\r\n\t\tV1Next.entryPoints.AssetSummary.View.attachToDetailSummary({0});\r\n\t", json(assetSummary.OidToken)));
        }
    }
}
#pragma warning restore 1591
