#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.Collections.Generic;
    using System.Web.Mvc;
    using System.Web.Mvc.Html;
    using ElviRa.Web.Util;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_side-panel.cshtml")]
    public class _Views_Shared__side_panel_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
#line hidden
        public _Views_Shared__side_panel_cshtml()
        {
        }

        public override void Execute()
        {

WriteLiteral("\r\n");

            
            #line 3 "..\..\Views\Shared\_side-panel.cshtml"
  
	var relations = ViewData["relations"];
	var assetSummaryId = (string)ViewData["assetSummaryId"];
	var conversationStream = (ElviRa.Retrieval.PagedResult<ElviRa.Web.Models.Conversations.ConversationViewModel>)ViewData["conversationStream"];
	var conversationSpeaker = (ElviRa.Web.Models.Conversations.ConversationSpeakerViewModel)ViewData["conversationSpeaker"];
	var assetSummary = (ElviRa.Web.Models.Details.SummaryViewModel)ViewData["assetSummary"];
	var commitStreamConfig = (ElviRa.Integrations.CommitStream.CommitStreamAssetDetailConfigDTO)ViewData["commitStreamAssetDetailConfig"];
	var hideConversations = (bool)ViewData["hideConversations"];
	var deliveryInsightsProxyURL = (string)ViewData["deliveryInsightsProxyURL"];
	var showDeliveryInsights = (bool)ViewData["showDeliveryInsights"];
	var appBaseUrl = (string)ViewData["appBaseUrl"];
	var deliveryStreamDisplay = ViewData["deliveryStreamDisplay"] != null && (bool)ViewData["deliveryStreamDisplay"];
	var deliveryStreamConfig = (ElviRa.Web.Models.DeliveryStream.DeliveryStreamActionContent)ViewData["deliveryStreamActionContent"];
	var isDeliveryProgressEnabled = (bool)ViewData["isDeliveryProgressEnabled"];
	var deliveryProgressURL = (string)ViewData["deliveryProgressURL"];
	var deliveryProgressToken = (string)ViewData["deliveryProgressToken"];
	var isEpicDeliveryProgressEnabled = ViewData["isEpicDeliveryProgressEnabled"] != null && (bool)ViewData["isEpicDeliveryProgressEnabled"];
	var epicDeliveryProgressURL = (string)ViewData["epicDeliveryProgressURL"];
	var epicDeliveryProgressRelations = ViewData["epicDeliveryProgressRelations"];
	var continuumProxyURL = (string)ViewData["continuumProxyURL"];
	var commitStreamPlatformAvailable = (bool)ViewData["commitStreamPlatformAvailable"];
	var commitStreamProxyUrl = (string)ViewData["commitStreamProxyUrl"];
	var commitStreamPlatformWidgetId = (string)ViewData["globalStreamId"];
	var assetNumber = (string)ViewData["assetNumber"];
	var oidToken = (string)ViewData["oidToken"];
	ScriptSite.RegisterOneTimeScript("V1Next.entryPoints.Conversations.Configure", "V1Next.entryPoints.Conversations.Configure(#)", new {
		api = new {
			mentionable = UrlResolver.MvcAction("search", "mention"),
			mentionForm = UrlResolver.MvcAction("ThreadedBaseAsset", "mention"),
			mentionFormField = UrlResolver.MvcAction("ThreadedMember", "mention"),
			conversation = UrlResolver.MvcAction("create", "conversation"),
			reply = UrlResolver.MvcAction("ThreadedReply", "conversation"),
			expressionBase = UrlResolver.MvcAction("remove", "expression")
		},
		myui = new Dictionary<string, string> {
			{ "MentionPrompt", l("Mention'Prompt") },
			{ "ShareText", l("Link'Expression'Share") },
			{ "FollowText", l("Link'Follow'Space") },
			{ "UnfollowText", l("Link'Unfollow'Space") },
			{ "SubscribersTitle", l("Title'Expression'Subscribers") },
			{ "RepliesTitle", l("Title'Expression'Replies") },
			{ "ReplyTitle", l("Title'Expression'Reply") },
			{ "RemoveText", l("Button'Remove") },
			{ "JoinConversationText", l("Link'Expression'Join") },
			{ "LeaveConversationText", l("Link'Expression'Leave") },
			{ "ContinueConversationText", l("Button'ContinueConversation") },
			{ "noResults", l("Title'No Results To Display") },
			{ "inviteGuest", l("Message'Invite external member") },
			{ "startConversation", l("Title'Expression'StartConversation") },
			{ "Cancel", l("Cancel") },
			{ "AddImage", l("Link'Expression'AddImage") }
		},
		maxUploadBytes = ElviRa.Web.Global.MaxUploadBytes
	});


	var deliveryProgressID = unique();
	ScriptSite.RegisterOneTimeScript("V1Next.entryPoints.DeliveryProgressSidePanel.Configure", "V1Next.entryPoints.DeliveryProgressSidePanel.Configure(#)", new Dictionary<string, object> {
		{ "deliveryProgressID", deliveryProgressID },
		{ "deliveryProgressURL", deliveryProgressURL },
		{ "continuumProxyURL", continuumProxyURL },
		{ "deliveryProgressToken", deliveryProgressToken },
		{ "continuumUnavailableMessage", l("SidePanel'Continuum'Unavailable'Message")},
		{ "isDeliveryProgressEnabled", isDeliveryProgressEnabled}
	});

	var epicDeliveryProgressID = unique();
	ScriptSite.RegisterOneTimeScript("V1Next.entryPoints.EpicDeliveryProgressSidePanel.Configure", "V1Next.entryPoints.EpicDeliveryProgressSidePanel.Configure(#)", new Dictionary<string, object> {
		{ "epicDeliveryProgressID", epicDeliveryProgressID },
		{ "epicDeliveryProgressURL", epicDeliveryProgressURL },
		{ "continuumProxyURL", continuumProxyURL },
		{ "continuumUnavailableMessage", l("SidePanel'Continuum'Unavailable'Message")},
		{ "epicDeliveryProgressRelations", epicDeliveryProgressRelations },
		{ "isEpicDeliveryProgressEnabled", isEpicDeliveryProgressEnabled}
	});
#line default
#line hidden

WriteLiteral("\r\n\r\n");

            
            #line 103 "..\..\Views\Shared\_side-panel.cshtml"
  

	var sidePanelId = unique();
	var conversationsContentId = unique();
	var activityStreamContentId = unique();
	var commitStreamContentId = unique();
	var deliveryStreamId = unique();
	var workItemsHistoryContentId = unique();
	var workItemsCommitsContentId = unique();
	var commitStreamPlatformContentId = unique();
	if (deliveryStreamDisplay)
	{
		deliveryStreamConfig.ElementId = deliveryStreamId;
	}

#line default
#line hidden

WriteLiteral("\r\n\r\n<div");

WriteLiteral(" class=\"side-panel closed\"");

WriteAttribute("id", Tuple.Create(" id=\"", 5385), Tuple.Create("\"", 5404)
, Tuple.Create(Tuple.Create("", 5390), Tuple.Create<System.Object, System.Int32>(sidePanelId
, 5390), false)
);

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"tabs\"");

WriteLiteral(">\r\n");

            
            #line 124 "..\..\Views\Shared\_side-panel.cshtml"
		 if(!hideConversations && assetSummary.IsAssetTypeMentionable)
		{

#line default
#line hidden

WriteLiteral("\t\t\t<a");

WriteLiteral(" class=\"tab sp-tab-conversations\"");

WriteAttribute("title", Tuple.Create("\r\n\t\t\t   title=\"", 5539), Tuple.Create("\"", 5581)
, Tuple.Create(Tuple.Create("", 5554), Tuple.Create<System.Object, System.Int32>(l("Plural`Conversation")
, 5554), false)
);

WriteLiteral("\r\n\t\t\t   data-counter=\"");

            
            #line 126 "..\..\Views\Shared\_side-panel.cshtml"
				 Write(conversationStream.Total);

#line default
#line hidden

WriteLiteral("\"");

WriteLiteral("\r\n\t\t\t   data-for-tab-content=\"");

            
            #line 127 "..\..\Views\Shared\_side-panel.cshtml"
				 Write(conversationsContentId);

#line default
#line hidden

WriteLiteral("\"");

WriteLiteral("\r\n\t\t\t   data-tab-type=\"conversations\"");

WriteLiteral("\r\n\t\t\t   data-tracking-id=\"asset-summary-sidebar-conversations\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 130 "..\..\Views\Shared\_side-panel.cshtml"
			   Write(Html.Partial("_icon", new  ElviRa.Web.Models.IconModel("conversations", l("Plural`Conversation"))));

#line default
#line hidden

WriteLiteral("\r\n\t\t\t</a>\r\n");

            
            #line 132 "..\..\Views\Shared\_side-panel.cshtml"
		}

#line default
#line hidden

WriteLiteral("\r\n");

            
            #line 134 "..\..\Views\Shared\_side-panel.cshtml"
		 if(assetSummary.DisplayActivityStreamTab)
		{

#line default
#line hidden

WriteLiteral("\t\t\t<a");

WriteLiteral(" class=\"tab sp-activity-stream\"");

WriteAttribute("title", Tuple.Create("\r\n\t\t\t   title=\"", 5972), Tuple.Create("\"", 6010)
, Tuple.Create(Tuple.Create("", 5987), Tuple.Create<System.Object, System.Int32>(l("Plural`Activity")
, 5987), false)
);

WriteLiteral("\r\n\t\t\t   data-for-tab-content=\"");

            
            #line 136 "..\..\Views\Shared\_side-panel.cshtml"
				 Write(activityStreamContentId);

#line default
#line hidden

WriteLiteral("\"");

WriteLiteral("\r\n\t\t\t   data-tab-type=\"activity-stream\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 138 "..\..\Views\Shared\_side-panel.cshtml"
			   Write(Html.Partial("_icon", new  ElviRa.Web.Models.IconModel("activity", l("Plural`Activity"))));

#line default
#line hidden

WriteLiteral("\r\n\t\t\t</a>\r\n");

            
            #line 140 "..\..\Views\Shared\_side-panel.cshtml"
		}

#line default
#line hidden

WriteLiteral("\r\n");

            
            #line 142 "..\..\Views\Shared\_side-panel.cshtml"
		 if(commitStreamConfig.Display)
		{

#line default
#line hidden

WriteLiteral("\t\t\t<a");

WriteLiteral(" class=\"tab sp-commit-stream\"");

WriteAttribute("title", Tuple.Create("\r\n\t\t\t   title=\"", 6276), Tuple.Create("\"", 6311)
, Tuple.Create(Tuple.Create("", 6291), Tuple.Create<System.Object, System.Int32>(l("CommitStream")
, 6291), false)
);

WriteLiteral("\r\n\t\t\t   data-tab-type=\"commit-stream\"");

WriteLiteral("\r\n\t\t\t   data-for-tab-content=\"");

            
            #line 144 "..\..\Views\Shared\_side-panel.cshtml"
				 Write(commitStreamContentId);

#line default
#line hidden

WriteLiteral("\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 145 "..\..\Views\Shared\_side-panel.cshtml"
			   Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("commitstream-icon", l("CommitStream"))));

#line default
#line hidden

WriteLiteral("\r\n\t\t\t</a>\r\n");

            
            #line 147 "..\..\Views\Shared\_side-panel.cshtml"
		}

#line default
#line hidden

WriteLiteral("\r\n");

            
            #line 149 "..\..\Views\Shared\_side-panel.cshtml"
		 if(commitStreamPlatformAvailable)
		{

#line default
#line hidden

WriteLiteral("\t\t\t<a");

WriteLiteral(" class=\"tab sp-commit-stream-platform\"");

WriteAttribute("title", Tuple.Create("\r\n\t\t\t\ttitle=\"", 6586), Tuple.Create("\"", 6622)
, Tuple.Create(Tuple.Create("", 6599), Tuple.Create<System.Object, System.Int32>(l("CommitStreamNew")
, 6599), false)
);

WriteLiteral("\r\n\t\t\t\tdata-tab-type=\"commit-stream-platform\"");

WriteLiteral("\r\n\t\t\t\tdata-counter=\"New\"");

WriteLiteral("\r\n\t\t\t\tdata-for-tab-content=\"");

            
            #line 152 "..\..\Views\Shared\_side-panel.cshtml"
				 Write(commitStreamPlatformContentId);

#line default
#line hidden

WriteLiteral("\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 153 "..\..\Views\Shared\_side-panel.cshtml"
			   Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("commitstream-icon", l("CommitStream"))));

#line default
#line hidden

WriteLiteral("\r\n\t\t\t</a>\r\n");

            
            #line 155 "..\..\Views\Shared\_side-panel.cshtml"
		}

#line default
#line hidden

WriteLiteral("\r\n");

            
            #line 157 "..\..\Views\Shared\_side-panel.cshtml"
		 if(deliveryStreamDisplay)
		{

#line default
#line hidden

WriteLiteral("\t\t\t<a");

WriteLiteral(" class=\"tab sp-deliverystream\"");

WriteAttribute("title", Tuple.Create("\r\n\t\t\t   title=\"", 6918), Tuple.Create("\"", 6955)
, Tuple.Create(Tuple.Create("", 6933), Tuple.Create<System.Object, System.Int32>(l("DeliveryStream")
, 6933), false)
);

WriteLiteral("\r\n\t\t\t   data-for-tab-content=\"");

            
            #line 159 "..\..\Views\Shared\_side-panel.cshtml"
				 Write(deliveryStreamId);

#line default
#line hidden

WriteLiteral("\"");

WriteLiteral("\r\n\t\t\t   data-tab-type=\"delivery-stream\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 160 "..\..\Views\Shared\_side-panel.cshtml"
			   Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("tasks", l("DeliveryStream"))));

#line default
#line hidden

WriteLiteral("\r\n\t\t\t</a>\r\n");

            
            #line 162 "..\..\Views\Shared\_side-panel.cshtml"
		}

#line default
#line hidden

WriteLiteral("\r\n");

            
            #line 164 "..\..\Views\Shared\_side-panel.cshtml"
		 if (isDeliveryProgressEnabled)
		{

#line default
#line hidden

WriteLiteral("\t\t\t<a");

WriteLiteral(" class=\"tab sp-delivery-progress\"");

WriteAttribute("title", Tuple.Create("\r\n\t\t\t   title=\"", 7215), Tuple.Create("\"", 7254)
, Tuple.Create(Tuple.Create("", 7230), Tuple.Create<System.Object, System.Int32>(l("DeliveryProgress")
, 7230), false)
);

WriteLiteral("\r\n\t\t\t   data-for-tab-content=\"");

            
            #line 166 "..\..\Views\Shared\_side-panel.cshtml"
				 Write(deliveryProgressID);

#line default
#line hidden

WriteLiteral("\"");

WriteLiteral("\r\n\t\t\t   data-tab-type=\"delivery-progress\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 167 "..\..\Views\Shared\_side-panel.cshtml"
			   Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("progress-tracker", l("DeliveryProgress"))));

#line default
#line hidden

WriteLiteral("\r\n\t\t\t</a>\r\n");

            
            #line 169 "..\..\Views\Shared\_side-panel.cshtml"
		}

#line default
#line hidden

WriteLiteral("\r\n");

            
            #line 171 "..\..\Views\Shared\_side-panel.cshtml"
		 if (isEpicDeliveryProgressEnabled)
		{

#line default
#line hidden

WriteLiteral("\t\t\t<a");

WriteLiteral(" class=\"tab sp-epic-delivery-progress\"");

WriteAttribute("title", Tuple.Create("\r\n\t\t\t   title=\"", 7540), Tuple.Create("\"", 7583)
, Tuple.Create(Tuple.Create("", 7555), Tuple.Create<System.Object, System.Int32>(l("EpicDeliveryProgress")
, 7555), false)
);

WriteLiteral("\r\n\t\t\t   data-for-tab-content=\"");

            
            #line 173 "..\..\Views\Shared\_side-panel.cshtml"
				 Write(epicDeliveryProgressID);

#line default
#line hidden

WriteLiteral("\"");

WriteLiteral("\r\n\t\t\t   data-tab-type=\"epic-delivery-progress\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 174 "..\..\Views\Shared\_side-panel.cshtml"
			   Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("gauge", l("EpicDeliveryProgress"))));

#line default
#line hidden

WriteLiteral("\r\n\t\t\t</a>\r\n");

            
            #line 176 "..\..\Views\Shared\_side-panel.cshtml"
		}

#line default
#line hidden

WriteLiteral("\r\n");

            
            #line 178 "..\..\Views\Shared\_side-panel.cshtml"
		 if(showDeliveryInsights)
		{

#line default
#line hidden

WriteLiteral("\t\t\t<a");

WriteLiteral(" class=\"tab sp-workitem-history\"");

WriteAttribute("title", Tuple.Create("\r\n\t\t\t   title=\"", 7856), Tuple.Create("\"", 7894)
, Tuple.Create(Tuple.Create("", 7871), Tuple.Create<System.Object, System.Int32>(l("WorkitemHistory")
, 7871), false)
);

WriteLiteral("\r\n\t\t\t   data-for-tab-content=\"");

            
            #line 180 "..\..\Views\Shared\_side-panel.cshtml"
				 Write(workItemsHistoryContentId);

#line default
#line hidden

WriteLiteral("\"");

WriteLiteral("\r\n\t\t\t   data-tab-type=\"workitem-history\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 181 "..\..\Views\Shared\_side-panel.cshtml"
			   Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("history-icon", l("WorkitemHistory"))));

#line default
#line hidden

WriteLiteral("\r\n\t\t\t</a>\r\n");

WriteLiteral("\t\t\t<a");

WriteLiteral(" class=\"tab sp-workitem-commits\"");

WriteAttribute("title", Tuple.Create("\r\n\t\t\t   title=\"", 8118), Tuple.Create("\"", 8156)
, Tuple.Create(Tuple.Create("", 8133), Tuple.Create<System.Object, System.Int32>(l("WorkitemCommits")
, 8133), false)
);

WriteLiteral("\r\n\t\t\t   data-for-tab-content=\"");

            
            #line 183 "..\..\Views\Shared\_side-panel.cshtml"
				 Write(workItemsCommitsContentId);

#line default
#line hidden

WriteLiteral("\"");

WriteLiteral("\r\n\t\t\t   data-tab-type=\"workitem-commits\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 184 "..\..\Views\Shared\_side-panel.cshtml"
			   Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("icon-rogue-commits", l("WorkitemCommits")){ Rotate="90" }));

#line default
#line hidden

WriteLiteral("\r\n\t\t\t</a>\r\n");

            
            #line 186 "..\..\Views\Shared\_side-panel.cshtml"
		}

#line default
#line hidden

WriteLiteral("\r\n\t</div>\r\n\t<div");

WriteLiteral(" class=\"tab-content-container\"");

WriteLiteral(">\r\n");

            
            #line 189 "..\..\Views\Shared\_side-panel.cshtml"
		 if(assetSummary.IsAssetTypeMentionable)
		{

#line default
#line hidden

WriteLiteral("\t\t\t<div");

WriteAttribute("id", Tuple.Create(" id=\"", 8476), Tuple.Create("\"", 8498)
, Tuple.Create(Tuple.Create("", 8481), Tuple.Create<System.Object, System.Int32>(conversationsContentId
, 8481), false)
);

WriteLiteral(" class=\"tab-content sp-conversations\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 191 "..\..\Views\Shared\_side-panel.cshtml"
			   Write(Html.Partial("_conversations", new ViewDataDictionary()));

#line default
#line hidden

WriteLiteral("\r\n\t\t\t</div>\r\n");

            
            #line 193 "..\..\Views\Shared\_side-panel.cshtml"
		}

#line default
#line hidden

WriteLiteral("\r\n");

            
            #line 195 "..\..\Views\Shared\_side-panel.cshtml"
		 if(assetSummary.DisplayActivityStreamTab)
		{

#line default
#line hidden

WriteLiteral("\t\t\t<div");

WriteAttribute("id", Tuple.Create(" id=\"", 8681), Tuple.Create("\"", 8699)
, Tuple.Create(Tuple.Create("", 8686), Tuple.Create<System.Object, System.Int32>(activityStreamContentId
, 8686), false)
);

WriteLiteral(" class=\"tab-content sp-activity\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 197 "..\..\Views\Shared\_side-panel.cshtml"
			   Write(Html.Partial("_activity-stream", new ViewDataDictionary()));

#line default
#line hidden

WriteLiteral("\r\n\t\t\t</div>\r\n");

            
            #line 199 "..\..\Views\Shared\_side-panel.cshtml"
		}

#line default
#line hidden

WriteLiteral("\r\n");

            
            #line 201 "..\..\Views\Shared\_side-panel.cshtml"
		 if(commitStreamConfig.Display)
		{

#line default
#line hidden

WriteLiteral("\t\t\t<div");

WriteAttribute("id", Tuple.Create(" id=\"", 8879), Tuple.Create("\"", 8901)
, Tuple.Create(Tuple.Create("", 8884), Tuple.Create<System.Object, System.Int32>(commitStreamContentId
, 8884), false)
);

WriteLiteral(" class=\"tab-content\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 203 "..\..\Views\Shared\_side-panel.cshtml"
			   Write(Html.Partial("_commit-stream", new ViewDataDictionary{ 
					{ "assetSummary", assetSummary},
					{"commitStreamID", commitStreamContentId},
					{"commitStreamAssetDetailConfig", commitStreamConfig},
					{"getAssetAndChildNumbersUrl", ViewData["getAssetAndChildNumbersUrl"]},
					{"mentionDetailUrlTemplate", ViewData["mentionDetailUrlTemplate"]}}));

#line default
#line hidden

WriteLiteral("\r\n\t\t\t</div>\r\n");

            
            #line 209 "..\..\Views\Shared\_side-panel.cshtml"
		}

#line default
#line hidden

WriteLiteral("\r\n");

            
            #line 211 "..\..\Views\Shared\_side-panel.cshtml"
		 if(commitStreamPlatformAvailable)
		{

#line default
#line hidden

WriteLiteral("\t\t<div");

WriteAttribute("id", Tuple.Create(" id=\"", 9373), Tuple.Create("\"", 9403)
, Tuple.Create(Tuple.Create("", 9378), Tuple.Create<System.Object, System.Int32>(commitStreamPlatformContentId
, 9378), false)
);

WriteLiteral(" class=\"tab-content\"");

WriteLiteral(">\r\n\t\t\t\t<div");

WriteLiteral(" id=\"commit-stream-platform-side-panel\"");

WriteLiteral("></div>\r\n\t\t\t\t<script>\r\n\t\t\t\tvar initialData = {\r\n\t\t\t\t\tassetNumbers: [\'");

            
            #line 214 "..\..\Views\Shared\_side-panel.cshtml"
					              Write(assetNumber);

#line default
#line hidden

WriteLiteral("\'],\r\n\t\t\t\t\tbaseUrl:\'");

            
            #line 215 "..\..\Views\Shared\_side-panel.cshtml"
					           Write(appBaseUrl);

#line default
#line hidden

WriteLiteral("\',\r\n\t\t\t\t\tglobalStreamId: \'");

            
            #line 216 "..\..\Views\Shared\_side-panel.cshtml"
						      Write(commitStreamPlatformWidgetId);

#line default
#line hidden

WriteLiteral("\',\r\n\t\t\t\t\tproxyUrl: \'");

            
            #line 217 "..\..\Views\Shared\_side-panel.cshtml"
						  Write(commitStreamProxyUrl);

#line default
#line hidden

WriteLiteral("\',\r\n\t\t\t\t\terrorHandler: function(error) {\r\n\t\t\t\t\t\tV1.Uses(\"JALVERIA.Errors\").Log(error);\r\n\t\t\t" +
"\t\t},\r\n\t\t\t\t\tmountElement: document.getElementById(\'commit-stream-platform-side-p" +
"anel\')\r\n\t\t\t\t};\r\n\t\t\t\tV1Next.entryPoints.CommitStream.SidePanel(initialData);" +
"\r\n\r\n\t\t\t\t</script>\r\n\t\t</div>\r\n");

            
            #line 226 "..\..\Views\Shared\_side-panel.cshtml"
		}

#line default
#line hidden

WriteLiteral("\r\n");

            
            #line 228 "..\..\Views\Shared\_side-panel.cshtml"
		 if(deliveryStreamDisplay)
		{

#line default
#line hidden

WriteLiteral("\t\t\t<div");

WriteAttribute("id", Tuple.Create(" id=\"", 9987), Tuple.Create("\"", 10011)
, Tuple.Create(Tuple.Create("", 9992), Tuple.Create<System.Object, System.Int32>(deliveryStreamId
, 9992), false)
);

WriteLiteral(" class=\"tab-content\"");

WriteLiteral(">\r\n\t\t\t\t<div");

WriteLiteral(" ng-controller=\"PanelController\"");

WriteLiteral(" ng-include=\"panelUrl\"");

WriteLiteral("></div>\r\n\t\t\t\t<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\t\t\t\t\tV1Next.entryPoints.DeliveryStream.create(");

            
            #line 231 "..\..\Views\Shared\_side-panel.cshtml"
					                                  Write(json(deliveryStreamConfig));

#line default
#line hidden

WriteLiteral(");\r\n\t\t\t\t</script>\r\n\t\t\t</div>\r\n");

            
            #line 234 "..\..\Views\Shared\_side-panel.cshtml"
		}

#line default
#line hidden

WriteLiteral("\r\n");

            
            #line 236 "..\..\Views\Shared\_side-panel.cshtml"
		 if(isDeliveryProgressEnabled)
		{

#line default
#line hidden

WriteLiteral("\t\t\t<div");

WriteAttribute("id", Tuple.Create(" id=\"", 10307), Tuple.Create("\"", 10333)
, Tuple.Create(Tuple.Create("", 10312), Tuple.Create<System.Object, System.Int32>(deliveryProgressID
, 10312), false)
);

WriteLiteral(" class=\"tab-content\"");

WriteLiteral("></div>\r\n");

            
            #line 238 "..\..\Views\Shared\_side-panel.cshtml"
		}

#line default
#line hidden

WriteLiteral("\r\n");

            
            #line 240 "..\..\Views\Shared\_side-panel.cshtml"
		 if (isEpicDeliveryProgressEnabled)
		{

#line default
#line hidden

WriteLiteral("\t\t\t<div");

WriteAttribute("id", Tuple.Create(" id=\"", 10421), Tuple.Create("\"", 10451)
, Tuple.Create(Tuple.Create("", 10426), Tuple.Create<System.Object, System.Int32>(epicDeliveryProgressID
, 10426), false)
);

WriteLiteral(" class=\"tab-content\"");

WriteLiteral("></div>\r\n");

            
            #line 242 "..\..\Views\Shared\_side-panel.cshtml"
		}

#line default
#line hidden

WriteLiteral("\r\n");

            
            #line 244 "..\..\Views\Shared\_side-panel.cshtml"
		 if(showDeliveryInsights){

#line default
#line hidden

WriteLiteral("\t\t\t<div");

WriteAttribute("id", Tuple.Create(" id=\"", 10530), Tuple.Create("\"", 10555)
, Tuple.Create(Tuple.Create("", 10535), Tuple.Create<System.Object, System.Int32>(workItemsHistoryContentId
, 10535), false)
);

WriteLiteral(" class=\"tab-content sp-workitem-history\"");

WriteLiteral("></div>\r\n");

WriteLiteral("\t\t\t<div");

WriteAttribute("id", Tuple.Create(" id=\"", 10612), Tuple.Create("\"", 10637)
, Tuple.Create(Tuple.Create("", 10617), Tuple.Create<System.Object, System.Int32>(workItemsCommitsContentId
, 10617), false)
);

WriteLiteral(" class=\"tab-content sp-workitem-commits\"");

WriteLiteral("></div>\r\n");

            
            #line 247 "..\..\Views\Shared\_side-panel.cshtml"
		}

#line default
#line hidden

WriteLiteral("\r\n\t</div>\r\n</div>\r\n\r\n");

            
            #line 253 "..\..\Views\Shared\_side-panel.cshtml"
ScriptSite.Uses("V1Next.entryPoints.AssetSummary.ActivityStream");
ScriptSite.Uses("JALVERIA.SidePanelView");

#line default
#line hidden

WriteLiteral("\r\n\r\n");

using (Html.RegisterIsolatedScript(ScriptSite)) {
WriteLiteral("\t");

WriteLiteral("\r\n\t\tvar tabData = {};\r\n\r\n");

            
            #line 258 "..\..\Views\Shared\_side-panel.cshtml"
		 if(!hideConversations  && assetSummary.IsAssetTypeMentionable){

#line default
#line hidden

WriteLiteral("\t\t\t");

WriteLiteral("\r\n\t\t\t\tvar conversationOptions = {\r\n\t\t\t\tel: $id(");

            
            #line 260 "..\..\Views\Shared\_side-panel.cshtml"
		   Write(json(conversationsContentId));

#line default
#line hidden

WriteLiteral("),\r\n\t\t\t\tconversationStream: ");

            
            #line 261 "..\..\Views\Shared\_side-panel.cshtml"
					   Write(json(conversationStream));

#line default
#line hidden

WriteLiteral(",\r\n\t\t\t\tcurrentSpeaker: ");

            
            #line 262 "..\..\Views\Shared\_side-panel.cshtml"
					 Write(json(conversationSpeaker));

#line default
#line hidden

WriteLiteral(",\r\n\t\t\t\tautoMention: ");

            
            #line 263 "..\..\Views\Shared\_side-panel.cshtml"
					Write(json(assetSummary.OidToken));

#line default
#line hidden

WriteLiteral(",\r\n\t\t\t\tbaseUrl: ");

            
            #line 264 "..\..\Views\Shared\_side-panel.cshtml"
				  Write(json(Url.Action("ThreadedStream", "conversation", new { oid = assetSummary.OidToken})));

#line default
#line hidden

WriteLiteral("\r\n\t\t\t\t};\r\n\t\t\t\ttabData[");

            
            #line 266 "..\..\Views\Shared\_side-panel.cshtml"
		   Write(json(conversationsContentId));

#line default
#line hidden

WriteLiteral("] = { init: _.partial(V1Next.entryPoints.Conversations.Register, conversationOptions" +
") };\r\n\t\t\t");

WriteLiteral("\r\n");

            
            #line 268 "..\..\Views\Shared\_side-panel.cshtml"
		}

#line default
#line hidden

WriteLiteral("\r\n\r\n\r\n");

            
            #line 272 "..\..\Views\Shared\_side-panel.cshtml"
		 if(assetSummary.DisplayActivityStreamTab){

#line default
#line hidden

WriteLiteral("\t\t\t");

WriteLiteral("\r\n\t\t\t\tvar activityStreamOptions = {\r\n\t\t\t\tel: $id(");

            
            #line 274 "..\..\Views\Shared\_side-panel.cshtml"
		   Write(json(activityStreamContentId));

#line default
#line hidden

WriteLiteral("),\r\n\t\t\t\tapiUrl: ");

            
            #line 275 "..\..\Views\Shared\_side-panel.cshtml"
				  Write(json(Url.HttpRouteUrl("ActivityStream", new { oid = assetSummary.OidToken })));

#line default
#line hidden

WriteLiteral("\r\n\t\t\t\t};\r\n\t\t\t\ttabData[");

            
            #line 277 "..\..\Views\Shared\_side-panel.cshtml"
		   Write(json(activityStreamContentId));

#line default
#line hidden

WriteLiteral("] = { init: _.partial(V1Next.entryPoints.AssetSummary.ActivityStream, activitySt" +
"reamOptions) };\r\n\t\t\t");

WriteLiteral("\r\n");

            
            #line 279 "..\..\Views\Shared\_side-panel.cshtml"
		}

#line default
#line hidden

WriteLiteral("\r\n");

            
            #line 281 "..\..\Views\Shared\_side-panel.cshtml"
		 if(showDeliveryInsights){

#line default
#line hidden

WriteLiteral("\t\t\t");

WriteLiteral("\r\n\t\t\t\tvar workitemHistoryOptions = {\r\n\t\t\t\telement: document.getElementById(\'" +
"");

            
            #line 283 "..\..\Views\Shared\_side-panel.cshtml"
                        Write(workItemsHistoryContentId);

#line default
#line hidden

WriteLiteral("\'),\r\n\t\t\t\tdeliveryInsightsProxyURL: \'");

            
            #line 284 "..\..\Views\Shared\_side-panel.cshtml"
                              Write(deliveryInsightsProxyURL);

#line default
#line hidden

WriteLiteral("\',\r\n\t\t\t\tworkItemId: \'");

            
            #line 285 "..\..\Views\Shared\_side-panel.cshtml"
                       Write(assetSummary.OidToken);

#line default
#line hidden

WriteLiteral("\',\r\n\t\t\t\tappBaseUrl: \'");

            
            #line 286 "..\..\Views\Shared\_side-panel.cshtml"
                         Write(appBaseUrl);

#line default
#line hidden

WriteLiteral("\'\r\n\t\t\t\t};\r\n\t\t\t\ttabData[\'");

            
            #line 288 "..\..\Views\Shared\_side-panel.cshtml"
           Write(workItemsHistoryContentId);

#line default
#line hidden

WriteLiteral("\'] = { init: _.partial(V1Next.entryPoints.DeliveryInsights.renderWorkitemHistor" +
"y, workitemHistoryOptions) };\r\n\r\n\t\t\t\tvar workitemCommitsOptions = {\r\n\t\t\t\telem" +
"ent: document.getElementById(\'");

            
            #line 291 "..\..\Views\Shared\_side-panel.cshtml"
                       Write(workItemsCommitsContentId);

#line default
#line hidden

WriteLiteral("\'),\r\n\t\t\t\tdeliveryInsightsProxyURL: \'");

            
            #line 292 "..\..\Views\Shared\_side-panel.cshtml"
                              Write(deliveryInsightsProxyURL);

#line default
#line hidden

WriteLiteral("\',\r\n\t\t\t\tworkItemId: \'");

            
            #line 293 "..\..\Views\Shared\_side-panel.cshtml"
                       Write(assetSummary.OidToken);

#line default
#line hidden

WriteLiteral("\',\r\n\t\t\t\tappBaseUrl: \'");

            
            #line 294 "..\..\Views\Shared\_side-panel.cshtml"
                         Write(appBaseUrl);

#line default
#line hidden

WriteLiteral("\'\r\n\t\t\t\t};\r\n\t\t\t\ttabData[\'");

            
            #line 296 "..\..\Views\Shared\_side-panel.cshtml"
           Write(workItemsCommitsContentId);

#line default
#line hidden

WriteLiteral("\'] = { init: _.partial(V1Next.entryPoints.DeliveryInsights.renderWorkitemCommits" +
", workitemCommitsOptions) };\r\n\t\t\t");

WriteLiteral("\r\n");

            
            #line 298 "..\..\Views\Shared\_side-panel.cshtml"
		}

#line default
#line hidden

WriteLiteral("\r\n\t\tvar options = {\r\n\t\tel: $id(");

            
            #line 300 "..\..\Views\Shared\_side-panel.cshtml"
 Write(json(sidePanelId));

#line default
#line hidden

WriteLiteral("),\r\n\t\ttabData: tabData,\r\n\t\topenTab: ");

            
            #line 302 "..\..\Views\Shared\_side-panel.cshtml"
			Write(json(assetSummary.OpenTab));

#line default
#line hidden

WriteLiteral(",\r\n\t\tsaveOpenTabUri: ");

            
            #line 303 "..\..\Views\Shared\_side-panel.cshtml"
				   Write(json(assetSummary.SaveOpenTabUri));

#line default
#line hidden

WriteLiteral("\r\n\t\t};\r\n\t\tvar sidePanel = new JALVERIA.SidePanelView(options);\r\n\t");

WriteLiteral("\r\n");

            
            #line 306 "..\..\Views\Shared\_side-panel.cshtml"

}

#line default
#line hidden
        }
    }
}
#pragma warning restore 1591
