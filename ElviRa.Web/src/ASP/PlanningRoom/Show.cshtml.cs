#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.Web.Mvc;
    using System.Web.Mvc.Html;
    using ElviRa.Web.Util;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/PlanningRoom/Show.cshtml")]
    public class _Views_PlanningRoom_Show_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
public _Views_PlanningRoom_Show_cshtml()
        {
        }
        public override void Execute()
        {
WriteLiteral("\r\n");


  
    string layoutName = "~/Views/Layouts/planning-room.cshtml";
    Layout = layoutName;
    bool firstTime = (bool)ViewData["firstTime"];
    bool isEditable = (bool)ViewData["isEditable"];
    var roomSummary = (ElviRa.Web.Models.PlanningRoom.PlanningRoomSummaryViewModel)ViewData["roomSummary"];
    var roomOptions = ViewData["roomOptions"];
    var conversationSpeaker = (ElviRa.Web.Models.Conversations.ConversationSpeakerViewModel)ViewData["conversationSpeaker"];

    bool analyticsViewable = (bool)ViewData["analyticsViewable"];
    var ownerList = (System.Collections.Generic.IEnumerable<ElviRa.Web.Models.Room.RoomOwnerViewModel>)ViewData["ownerList"];
    var strings = (System.Collections.Generic.IDictionary<string, string>)ViewData["strings"];
    var epicTreeGridGadgetPath = (string)ViewData["GridGadgetPath"];
    var useClassicEpicTree = (bool)ViewData["UseClassicEpicTree"];
    var maxUploadBytes = ElviRa.Web.Global.MaxUploadBytes;
    var portfolioRooms2Viewable = (bool)ViewData["portfolioRooms2Viewable"];
    var rooms2Url = ViewData["rooms2Url"];
    
  
    Page.Title = roomSummary.Title + " " + l("PageTitleSuffix");

WriteLiteral("\r\n\r\n");

    DefineSection("links", () => {
    
WriteLiteral("\r\n\t");

WriteLiteral("<link");

WriteLiteral(" rel=\"active-panels\"");

WriteAttribute("href", Tuple.Create(" href=\"", 1089), Tuple.Create("\"", 1166)
, Tuple.Create(Tuple.Create("", 1096), Tuple.Create<System.Object, System.Int32>(Url.Action("ActivePanels", "PlanningRoom", new { roomId = roomSummary.ID }), 1096), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t");

WriteLiteral("<link");

WriteLiteral(" rel=\"epic-tree\"");

WriteAttribute("href", Tuple.Create(" href=\"", 1192), Tuple.Create("\"", 1246)
, Tuple.Create(Tuple.Create("", 1199), Tuple.Create<System.Object, System.Int32>(UrlResolver.GadgetPath(epicTreeGridGadgetPath), 1199), false)
);

WriteLiteral(" data-label-name=\"");

   Write(l(useClassicEpicTree ? "PlanningRoom'Panel'EpicTreeClassic" : "PlanningRoom'Panel'EpicTree"));

WriteLiteral("\"");

WriteLiteral(" data-room-oid=\"");

      Write(roomSummary.OidToken);

WriteLiteral("\"");

WriteLiteral(">\r\n");

WriteLiteral("\t");

WriteLiteral("<link");

WriteLiteral(" rel=\"epic-board\"");

WriteAttribute("href", Tuple.Create(" href=\"", 1423), Tuple.Create("\"", 1515)
, Tuple.Create(Tuple.Create("", 1430), Tuple.Create<System.Object, System.Int32>(UrlResolver.GadgetPath(new { gadgetPath="/Gadgets/PlanningRoom/EpicBoardFilterable" }), 1430), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t");

WriteLiteral("<link");

WriteLiteral(" rel=\"roadmapping\"");

WriteAttribute("href", Tuple.Create(" href=\"", 1543), Tuple.Create("\"", 1640)
, Tuple.Create(Tuple.Create("", 1550), Tuple.Create<System.Object, System.Int32>(Url.Action("PlanningRoomPanel", "Roadmapping", new { hashString=roomSummary.OidToken }), 1550), false)
);

WriteLiteral(" data-label-name=\"");

                                                                                           Write(l("PlanningRoom`Panel`Roadmapping"));

WriteLiteral("\"");

WriteLiteral(">\r\n");

WriteLiteral("\t");

WriteLiteral("<link");

WriteLiteral(" rel=\"conversations\"");

WriteAttribute("href", Tuple.Create(" href=\"", 1725), Tuple.Create("\"", 1780)
, Tuple.Create(Tuple.Create("", 1732), Tuple.Create<System.Object, System.Int32>(Url.Action("Stream", new { roomId=roomSummary.ID }), 1732), false)
);

WriteLiteral(" data-label-name=\"");

                                                                                  Write(l("PlanningRoom`Panel`Conversations"));

WriteLiteral("\"");

WriteLiteral(">\r\n");

WriteLiteral("\t");

WriteLiteral("<link");

WriteLiteral(" rel=\"analytics\"");

WriteAttribute("href", Tuple.Create(" href=\"", 1863), Tuple.Create("\"", 2089)
, Tuple.Create(Tuple.Create("", 1870), Tuple.Create<System.Object, System.Int32>(Url.Action("AnalyticsPanel", "AnalyticsIntegration", new { roomId = roomSummary.ID, scopeId = roomSummary.ScopeOid, programOid = roomSummary.ProgramOid, scheduleOid = roomSummary.ScheduleOid, readOnly = Convert.ToInt32(!isEditable) }), 1870), false)
);

WriteLiteral(" data-label-name=\"");

                                                                                                                                                                                              Write(l("PlanningRoom`Panel`Analytics"));

WriteLiteral("\"");

WriteLiteral(" data-viewable=\"");

                                                                                                                                                                                                                                        Write(analyticsViewable.ToString().ToLowerInvariant());

WriteLiteral("\"");

WriteLiteral(">\r\n");

WriteLiteral("\t");

WriteLiteral("<link");

WriteLiteral(" rel=\"scorecard\"");

WriteAttribute("href", Tuple.Create(" href=\"", 2233), Tuple.Create("\"", 2480)
, Tuple.Create(Tuple.Create("", 2240), Tuple.Create<System.Object, System.Int32>(Url.Action("ScorecardPanel", "Scorecard", new { planningRoomId = roomSummary.ID, hash = roomSummary.OidToken, scopeId = roomSummary.ScopeOid, programOid = roomSummary.ProgramOid, scheduleOid = roomSummary.ScheduleOid, readOnly = Convert.ToInt32(!isEditable) }), 2240), false)
);

WriteLiteral(" data-label-name=\"");

                                                                                                                                                                    Write(l("PlanningRoom`Panel`Scorecard"));

WriteLiteral("\"");

WriteLiteral(">\r\n");

WriteLiteral("\t");

WriteLiteral("<link");

WriteLiteral(" rel=\"dependency-board\"");

WriteAttribute("href", Tuple.Create(" href=\"", 2566), Tuple.Create("\"", 2686)
, Tuple.Create(Tuple.Create("", 2573), Tuple.Create<System.Object, System.Int32>(Url.Action("DependencyBoardPanel", "DependencyBoard", new { hash = roomSummary.OidToken, autoSelectFirstProject = true }), 2573), false)
);

WriteLiteral(" data-label-name=\"");

                                                                                                                                                Write(l("PlanningRoom'Panel'DependencyBoard"));

WriteLiteral("\"");

WriteLiteral(">\r\n");

WriteLiteral("\t");

WriteLiteral("<link");

WriteLiteral(" rel=\"conversations-mention-search-url\"");

WriteAttribute("href", Tuple.Create(" href=\"", 2794), Tuple.Create("\"", 2833)
, Tuple.Create(Tuple.Create("", 2801), Tuple.Create<System.Object, System.Int32>(Url.Action("search", "mention"), 2801), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t");

WriteLiteral("<link");

WriteLiteral(" rel=\"conversations-mention-base-asset-url\"");

WriteAttribute("href", Tuple.Create(" href=\"", 2886), Tuple.Create("\"", 2936)
, Tuple.Create(Tuple.Create("", 2893), Tuple.Create<System.Object, System.Int32>(Url.Action("ThreadedBaseAsset", "mention"), 2893), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t");

WriteLiteral("<link");

WriteLiteral(" rel=\"conversations-mention-member-url\"");

WriteAttribute("href", Tuple.Create(" href=\"", 2985), Tuple.Create("\"", 3032)
, Tuple.Create(Tuple.Create("", 2992), Tuple.Create<System.Object, System.Int32>(Url.Action("ThreadedMember", "mention"), 2992), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t");

WriteLiteral("<link");

WriteLiteral(" rel=\"conversations-create-url\"");

WriteAttribute("href", Tuple.Create(" href=\"", 3073), Tuple.Create("\"", 3138)
, Tuple.Create(Tuple.Create("", 3080), Tuple.Create<System.Object, System.Int32>(Url.Action("Express", "Rooms", new { roomId = roomSummary.ID }), 3080), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t");

WriteLiteral("<link");

WriteLiteral(" rel=\"conversations-reply-url\"");

WriteAttribute("href", Tuple.Create(" href=\"", 3178), Tuple.Create("\"", 3229)
, Tuple.Create(Tuple.Create("", 3185), Tuple.Create<System.Object, System.Int32>(Url.Action("ThreadedReply", "conversation"), 3185), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t");

WriteLiteral("<link");

WriteLiteral(" rel=\"conversations-remove-url\"");

WriteAttribute("href", Tuple.Create(" href=\"", 3270), Tuple.Create("\"", 3312)
, Tuple.Create(Tuple.Create("", 3277), Tuple.Create<System.Object, System.Int32>(Url.Action("remove", "expression"), 3277), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t");

WriteLiteral("<link");

WriteLiteral(" rel=\"set-filter\"");

WriteAttribute("href", Tuple.Create(" href=\"", 3339), Tuple.Create("\"", 3418)
, Tuple.Create(Tuple.Create("", 3346), Tuple.Create<System.Object, System.Int32>(Url.Action("Set", "Filter", new { hashString=roomSummary.OidToken }), 3346), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t");

WriteLiteral("<link");

WriteLiteral(" rel=\"get-filter\"");

WriteAttribute("href", Tuple.Create(" href=\"", 3445), Tuple.Create("\"", 3524)
, Tuple.Create(Tuple.Create("", 3452), Tuple.Create<System.Object, System.Int32>(Url.Action("Get", "Filter", new { hashString=roomSummary.OidToken }), 3452), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t");

WriteLiteral("<link");

WriteLiteral(" rel=\"issues\"");

WriteAttribute("href", Tuple.Create(" href=\"", 3547), Tuple.Create("\"", 3609)
, Tuple.Create(Tuple.Create("", 3554), Tuple.Create<System.Object, System.Int32>(UrlResolver.GadgetPath("/Gadgets/PlanningRoom/Issues"), 3554), false)
);

WriteLiteral(" data-label-name=\"");

                                                                                Write(l("PlanningRoom'Panel'Issues"));

WriteLiteral("\"");

WriteLiteral(">\r\n");

WriteLiteral("\t");

WriteLiteral("<link");

WriteLiteral(" rel=\"requests\"");

WriteAttribute("href", Tuple.Create(" href=\"", 3684), Tuple.Create("\"", 3748)
, Tuple.Create(Tuple.Create("", 3691), Tuple.Create<System.Object, System.Int32>(UrlResolver.GadgetPath("/Gadgets/PlanningRoom/Requests"), 3691), false)
);

WriteLiteral(" data-label-name=\"");

                                                                                   Write(l("PlanningRoom'Panel'Requests"));

WriteLiteral("\"");

WriteLiteral(">\r\n");

WriteLiteral("\t");

WriteLiteral("<link");

WriteLiteral(" rel=\"request-board\"");

WriteAttribute("href", Tuple.Create(" href=\"", 3830), Tuple.Create("\"", 3925)
, Tuple.Create(Tuple.Create("", 3837), Tuple.Create<System.Object, System.Int32>(UrlResolver.GadgetPath(new { gadgetPath="/Gadgets/PlanningRoom/RequestBoardFilterable" }), 3837), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t");

WriteLiteral("<link");

WriteLiteral(" rel=\"release-planning\"");

WriteAttribute("href", Tuple.Create(" href=\"", 3958), Tuple.Create("\"", 4046)
, Tuple.Create(Tuple.Create("", 3965), Tuple.Create<System.Object, System.Int32>(Url.Action("Page", "ReleaseScheduling", new { hashString=roomSummary.OidToken }), 3965), false)
);

WriteLiteral(" data-label-name=\"");

                                                                                           Write(l("PlanningRoom'Panel'ReleasePlanning"));

WriteLiteral("\"");

WriteLiteral(">\r\n");
});
    

WriteLiteral("\r\n<div");

WriteLiteral(" class=\"planningroom-header\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"persona-filters\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

   Write(Html.Partial("_owners", new ViewDataDictionary() { { "ownerList", ownerList } }));

WriteLiteral("\r\n\t</div>\r\n");
if(portfolioRooms2Viewable) {
WriteLiteral("\t\t<span");

WriteLiteral(" style=\"margin: 0 5px;\"");

WriteLiteral(">\r\n\t\t\t<a");

WriteAttribute("href", Tuple.Create(" href=", 4347), Tuple.Create("", 4365)
, Tuple.Create(Tuple.Create("", 4353), Tuple.Create<System.Object, System.Int32>(rooms2Url, 4353), false)
);

WriteLiteral(" target=\"_blank\"");

WriteLiteral("><button");

WriteLiteral(" class=\"confirm-btn\"");

WriteLiteral(">");

          Write(ViewData["goToRooms2"]);

WriteLiteral("</button></a>\r\n\t\t</span>\r\n");

}

WriteLiteral("</div>\r\n\r\n<div");

WriteLiteral(" class=\"navigation-controls\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"toggle-header\"");

WriteLiteral(" data-trackingid=\"room-toggle-header\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

   Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("chevron", "Collapse", "toggle-chevron")));

WriteLiteral("\r\n\t</div>\r\n</div>\r\n\r\n<div");

WriteLiteral(" class=\"navigation\"");

WriteLiteral(">\r\n\t<ol></ol>\r\n\t<div");

WriteLiteral(" class=\"back\"");

WriteLiteral(">&lt;&lt;</div>\r\n\t<div");

WriteLiteral(" class=\"forward\"");

WriteLiteral(">&gt;&gt;</div>\r\n</div>\r\n\r\n<div");

WriteLiteral(" class=\"panel-wrapper\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"panels\"");

WriteLiteral(">\r\n\t\t<ol></ol>\r\n\t</div>\r\n</div>\r\n\r\n");
if( firstTime ){
WriteLiteral("\t<div");

WriteLiteral(" class=\"planningroom-intro\"");

WriteLiteral("></div>\r\n");

}

WriteLiteral("\r\n");

  
    ScriptSite.Uses("V1.MixInToPojo");


WriteLiteral("\r\n\r\n");

using(Html.RegisterIsolatedScript(ScriptSite)) {	

WriteLiteral("\t");


	
WriteLiteral("\r\n\tvar initialOptions = new Backbone.Model(");

                                 Write(json(roomOptions));

WriteLiteral(");\r\n\tvar CurrentSpeakerModel = V1.MixInToPojo(Backbone.Model.extend())\r\n\tvar c" +
"urrentSpeaker = new CurrentSpeakerModel(");

   Write(json(conversationSpeaker));

WriteLiteral(")\r\n\tcurrentSpeaker.set(\"Room\", ");

                        Write(json(roomSummary.OidToken));

WriteLiteral(");\r\n\r\n\tnew V1Next.entryPoints.PlanningRoom.PlanningRoomView({\r\n\t\tel: $(\".main." +
"planningroom\"),\r\n\t\tmodel: initialOptions,\r\n\t\tspeaker: currentSpeaker,\r\n\t\tstrings:" +
" ");

             Write(json(strings));

WriteLiteral(",\r\n\t\tmaxUploadBytes: ");

                      Write(json(maxUploadBytes));

WriteLiteral("\r\n\t});\r\n\t");

WriteLiteral("\r\n");

	
    if( firstTime ){
	
WriteLiteral("\t\t");


	
WriteLiteral("\r\n\t\t$(\".planningroom-intro\").intro();\r\n\t\t");

WriteLiteral("\r\n");

	
    }
	

}
	


        }
    }
}
#pragma warning restore 1591
