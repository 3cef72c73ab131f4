namespace ASP {
    using System;
    using System.Collections.Generic;
    using System.Web.Mvc.Html;
    using ElviRa.Web.Util;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/TeamRoom/Show.cshtml")]
    public class _Views_TeamRoom_Show_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {
        public _Views_TeamRoom_Show_cshtml() {
        }
        public override void Execute() {
            this.Layout = "~/Views/Layouts/team-room.cshtml";
            WriteLiteral("\r\n\r\n");
            
            #line 2 "..\..\Views\TeamRoom\Show.cshtml"
  
    bool canEditTeamRoom = (bool)ViewData["canEditTeamRoom"];
    bool firstTime = ViewData["firstTime"] != null && (bool)ViewData["firstTime"];
    var teamRoomSummary = (ElviRa.Web.Models.TeamRoom.TeamRoomSummaryViewModel)ViewData["teamRoomSummary"];
    var ownerList = (IEnumerable<ElviRa.Web.Models.Room.RoomOwnerViewModel>)ViewData["ownerList"];
    var conversationSpeaker = (ElviRa.Web.Models.Conversations.ConversationSpeakerViewModel)ViewData["conversationSpeaker"];
    var plugins = (IEnumerable<ElviRa.Web.Models.TeamRoom.PluginInstance>)ViewData["plugins"];
    var registeredPlugins = (IEnumerable<ElviRa.Web.Models.TeamRoom.PluginDefinition>)ViewData["registeredPlugins"];
    string estimablyServerUrl = (string)ViewData["estimablyServerUrl"];
    bool isKanban = (bool)ViewData["isKanban"];
    bool isCapacityTrackingEnabled = (bool)ViewData["isCapacityTrackingEnabled"];
    bool isIterationPlanningBoard = (bool)ViewData["isIterationPlanningBoard"];
    bool calcByCount = (bool)ViewData["calcByCount"];
    bool hasEstimably = (bool)ViewData["hasEstimably"];
    var cumulativeFlowParams = (string)ViewData["cumulativeFlowParams"];
    var reportApiUrls = Html.Raw(System.Web.Helpers.Json.Encode(ViewData["reportApiUrls"]));
    var averageCycleTimeParams = Html.Raw(System.Web.Helpers.Json.Encode(ViewData["averageCycleTimeParams"]));
    bool CycleRangeIsSpecified = (bool)ViewData["CycleRangeIsSpecified"];
    var strings = (IDictionary<string, string>)ViewData["strings"];
    var isNewBoard = (bool)ViewData["isNewBoard"];
    var installedPanels = (IDictionary<string, bool>)ViewData["installedPanels"];
    var maxUploadBytes = ElviRa.Web.Global.MaxUploadBytes;
    var rooms2Url = ViewData["rooms2Url"];
    ScriptSite.RegisterOneTimeScript("V1Next.entryPoints.StandupTool", "V1Next.entryPoints.StandupTool()");
    
    #line default
    #line hidden
            WriteLiteral("\r\n\r\n\r\n");
            
            #line 28 "..\..\Views\TeamRoom\Show.cshtml"
Page.Title = teamRoomSummary.Title + " " + l("PageTitleSuffix");
#line default
#line hidden
            WriteLiteral("\r\n\r\n\r\n");
            
            #line 30 "..\..\Views\TeamRoom\Show.cshtml"
  
        DefineSection("links", () => {
    
#line default
#line hidden
            WriteLiteral("\r\n\t<link");
            
            #line 33 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"storyboard\"");

#line default
#line hidden
            
            #line 33 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 1893), Tuple.Create("\"", 2051), Tuple.Create(Tuple.Create("", 1900), Tuple.Create<System.Object, System.Int32>((isKanban ? UrlResolver.GadgetPath("/Gadgets/TeamRoom/KanbanStoryBoardFilterable") : UrlResolver.GadgetPath("/Gadgets/TeamRoom/StoryBoardFilterable")), 1900), false));

#line default
#line hidden
            WriteLiteral(" data-label-name=\"");
            
            #line 33 "..\..\Views\TeamRoom\Show.cshtml"
                                                                                                     Write(l("TeamRoom'Tab'Storyboard"));

#line default
#line hidden
            WriteLiteral("\"");
            WriteLiteral(">\r\n\t<link");
            
            #line 34 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"taskboard\"");

#line default
#line hidden
            
            #line 34 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 2125), Tuple.Create("\"", 2281), Tuple.Create(Tuple.Create("", 2132), Tuple.Create<System.Object, System.Int32>((isKanban ? UrlResolver.GadgetPath("/Gadgets/TeamRoom/KanbanTaskBoardFilterable") : UrlResolver.GadgetPath("/Gadgets/TeamRoom/TaskBoardFilterable")), 2132), false));

#line default
#line hidden
            WriteLiteral(" data-label-name=\"");
            
            #line 34 "..\..\Views\TeamRoom\Show.cshtml"
                                                                                                 Write(l("TeamRoom'Tab'TaskBoard"));

#line default
#line hidden
            WriteLiteral("\"");
            WriteLiteral(">\r\n\t<link");
            
            #line 35 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"testboard\"");

#line default
#line hidden
            
            #line 35 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 2354), Tuple.Create("\"", 2510), Tuple.Create(Tuple.Create("", 2361), Tuple.Create<System.Object, System.Int32>((isKanban ? UrlResolver.GadgetPath("/Gadgets/TeamRoom/KanbanTestBoardFilterable") : UrlResolver.GadgetPath("/Gadgets/TeamRoom/TestBoardFilterable")), 2361), false));

#line default
#line hidden
            WriteLiteral(" data-label-name=\"");
            
            #line 35 "..\..\Views\TeamRoom\Show.cshtml"
                                                                                               Write(l("TeamRoom'Tab'TestBoard"));

#line default
#line hidden
            WriteLiteral("\"");
            WriteLiteral(">\r\n\t<link");
            
            #line 36 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"list-view\"");

#line default
#line hidden
            
            #line 36 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 2583), Tuple.Create("\"", 2717), Tuple.Create(Tuple.Create("", 2590), Tuple.Create<System.Object, System.Int32>((isKanban ? UrlResolver.GadgetPath("/Gadgets/TeamRoom/KanbanListView") : UrlResolver.GadgetPath("/Gadgets/TeamRoom/ListView")), 2590), false));

#line default
#line hidden
            WriteLiteral(" data-label-name=\"");
            
            #line 36 "..\..\Views\TeamRoom\Show.cshtml"
                                                                                           Write(l("TeamRoom'Tab'ListView"));

#line default
#line hidden
            WriteLiteral("\"");
            WriteLiteral(">\r\n\t<link");
            
            #line 37 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"conversations\"");

#line default
#line hidden
            
            #line 37 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 2793), Tuple.Create("\"", 2854), Tuple.Create(Tuple.Create("", 2800), Tuple.Create<System.Object, System.Int32>(Url.Action("Stream", new { oid = teamRoomSummary.ID }), 2800), false));

#line default
#line hidden
            WriteLiteral(">\r\n\t<link");
            
            #line 38 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"done\"");

#line default
#line hidden
            
            #line 38 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 2875), Tuple.Create("\"", 2934), Tuple.Create(Tuple.Create("", 2882), Tuple.Create<System.Object, System.Int32>(Url.Action("Done", new { oid = teamRoomSummary.ID }), 2882), false));

#line default
#line hidden
            WriteLiteral(">\r\n\t<link");
            
            #line 39 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"kanbanBacklog\"");

#line default
#line hidden
            
            #line 39 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 2964), Tuple.Create("\"", 3041), Tuple.Create(Tuple.Create("", 2971), Tuple.Create<System.Object, System.Int32>(Url.Action("WorkitemsOnKanbanBoard", new { oid = teamRoomSummary.ID }), 2971), false));

#line default
#line hidden
            WriteLiteral(">\r\n\t<link");
            
            #line 40 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"backlog\"");

#line default
#line hidden
            
            #line 40 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 3065), Tuple.Create("\"", 3127), Tuple.Create(Tuple.Create("", 3072), Tuple.Create<System.Object, System.Int32>(Url.Action("Backlog", new { oid = teamRoomSummary.ID }), 3072), false));

#line default
#line hidden
            WriteLiteral(">\r\n\t<link");
            
            #line 41 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"set-filter\"");

#line default
#line hidden
            
            #line 41 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 3154), Tuple.Create("\"", 3237), Tuple.Create(Tuple.Create("", 3161), Tuple.Create<System.Object, System.Int32>(Url.Action("Set", "Filter", new { token = teamRoomSummary.OidToken }), 3161), false));

#line default
#line hidden
            WriteLiteral(">\r\n\t<link");
            
            #line 42 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"get-filter\"");

#line default
#line hidden
            
            #line 42 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 3264), Tuple.Create("\"", 3347), Tuple.Create(Tuple.Create("", 3271), Tuple.Create<System.Object, System.Int32>(Url.Action("Get", "Filter", new { token = teamRoomSummary.OidToken }), 3271), false));

#line default
#line hidden
            WriteLiteral(">\r\n\t<link");
            
            #line 43 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"move-primary-workitem-to-iteration\"");

#line default
#line hidden
            
            #line 43 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 3398), Tuple.Create("\"", 3471), Tuple.Create(Tuple.Create("", 3405), Tuple.Create<System.Object, System.Int32>(Url.Action("AssignToStoryboard", new { oid = teamRoomSummary.ID }), 3405), false));

#line default
#line hidden
            WriteLiteral(">\r\n\t<link");
            
            #line 44 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"move-primary-workitem-to-backlog\"");

#line default
#line hidden
            
            #line 44 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 3520), Tuple.Create("\"", 3590), Tuple.Create(Tuple.Create("", 3527), Tuple.Create<System.Object, System.Int32>(Url.Action("AssignToBacklog", new { oid = teamRoomSummary.ID }), 3527), false));

#line default
#line hidden
            WriteLiteral(">\r\n\t<link");
            
            #line 45 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"move-primary-workitem-to-timebox\"");

#line default
#line hidden
            
            #line 45 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 3639), Tuple.Create("\"", 3709), Tuple.Create(Tuple.Create("", 3646), Tuple.Create<System.Object, System.Int32>(Url.Action("AssignToTimebox", new { oid = teamRoomSummary.ID }), 3646), false));

#line default
#line hidden
            WriteLiteral(">\r\n\t<link");
            
            #line 46 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"selectable-iterations\"");

#line default
#line hidden
            
            #line 46 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 3747), Tuple.Create("\"", 3825), Tuple.Create(Tuple.Create("", 3754), Tuple.Create<System.Object, System.Int32>(Url.Action("SelectableIterationList", new { oid = teamRoomSummary.ID }), 3754), false));

#line default
#line hidden
            WriteLiteral(">\r\n\r\n\t<link");
            
            #line 48 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"active-panels\"");

#line default
#line hidden
            
            #line 48 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 3857), Tuple.Create("\"", 3936), Tuple.Create(Tuple.Create("", 3864), Tuple.Create<System.Object, System.Int32>(Url.Action("ActivePanels", "TeamRoom", new { oid = teamRoomSummary.ID }), 3864), false));

#line default
#line hidden
            WriteLiteral(">\r\n\r\n\t<link");
            
            #line 50 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"conversations-mention-search-url\"");

#line default
#line hidden
            
            #line 50 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 3987), Tuple.Create("\"", 4028), Tuple.Create(Tuple.Create("", 3994), Tuple.Create<System.Object, System.Int32>(Url.Action("search", "mention"), 3994), false));

#line default
#line hidden
            WriteLiteral(">\r\n\t<link");
            
            #line 51 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"conversations-mention-base-asset-url\"");

#line default
#line hidden
            
            #line 51 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 4081), Tuple.Create("\"", 4133), Tuple.Create(Tuple.Create("", 4088), Tuple.Create<System.Object, System.Int32>(Url.Action("ThreadedBaseAsset", "mention"), 4088), false));

#line default
#line hidden
            WriteLiteral(">\r\n\t<link");
            
            #line 52 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"conversations-mention-member-url\"");

#line default
#line hidden
            
            #line 52 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 4182), Tuple.Create("\"", 4231), Tuple.Create(Tuple.Create("", 4189), Tuple.Create<System.Object, System.Int32>(Url.Action("ThreadedMember", "mention"), 4189), false));

#line default
#line hidden
            WriteLiteral(">\r\n\t<link");
            
            #line 53 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"conversations-create-url\"");

#line default
#line hidden
            
            #line 53 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 4272), Tuple.Create("\"", 4343), Tuple.Create(Tuple.Create("", 4279), Tuple.Create<System.Object, System.Int32>(Url.Action("Express", "Rooms", new { oid = teamRoomSummary.ID }), 4279), false));

#line default
#line hidden
            WriteLiteral(">\r\n\t<link");
            
            #line 54 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"conversations-reply-url\"");

#line default
#line hidden
            
            #line 54 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 4383), Tuple.Create("\"", 4436), Tuple.Create(Tuple.Create("", 4390), Tuple.Create<System.Object, System.Int32>(Url.Action("ThreadedReply", "conversation"), 4390), false));

#line default
#line hidden
            WriteLiteral(">\r\n\t<link");
            
            #line 55 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"conversations-remove-url\"");

#line default
#line hidden
            
            #line 55 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 4477), Tuple.Create("\"", 4521), Tuple.Create(Tuple.Create("", 4484), Tuple.Create<System.Object, System.Int32>(Url.Action("remove", "expression"), 4484), false));

#line default
#line hidden
            WriteLiteral(">\r\n\r\n\t<link");
            
            #line 57 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"activity-stream-url\"");

#line default
#line hidden
            
            #line 57 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 4559), Tuple.Create("\"", 4649), Tuple.Create(Tuple.Create("", 4566), Tuple.Create<System.Object, System.Int32>(Url.HttpRouteUrl("ActivityStream", new { token = teamRoomSummary.OidToken }), 4566), false));

#line default
#line hidden
            WriteLiteral(">\r\n\r\n<link");
            
            #line 59 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"query-api-url\"");

#line default
#line hidden
            
            #line 59 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 4680), Tuple.Create("\"", 4711), Tuple.Create(Tuple.Create("", 4687), Tuple.Create<System.Object, System.Int32>(UrlResolver.V1Query(), 4687), false));

#line default
#line hidden
            WriteLiteral(">\r\n\t<link");
            
            #line 60 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"rest-api-url\"");

#line default
#line hidden
            
            #line 60 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 4740), Tuple.Create("\"", 4770), Tuple.Create(Tuple.Create("", 4747), Tuple.Create<System.Object, System.Int32>(UrlResolver.V1Rest(), 4747), false));

#line default
#line hidden
            WriteLiteral(">\r\n");
            
            #line 61 "..\..\Views\TeamRoom\Show.cshtml"
 if (hasEstimably) {
    
#line default
#line hidden
            WriteLiteral("\t\t<link");
            
            #line 62 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"estimably-server-url\"");

#line default
#line hidden
            
            #line 62 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 4833), Tuple.Create("\"", 4861), Tuple.Create(Tuple.Create("", 4840), Tuple.Create<System.Object, System.Int32>(estimablyServerUrl, 4840), false));

#line default
#line hidden
            WriteLiteral(">\r\n");
            
            #line 63 "..\..\Views\TeamRoom\Show.cshtml"
}

#line default
#line hidden
            
            #line 63 "..\..\Views\TeamRoom\Show.cshtml"
 
    
#line default
#line hidden
            WriteLiteral("\r\n\t<link");
            
            #line 64 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"commitstream-url\"");

#line default
#line hidden
            
            #line 64 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 4900), Tuple.Create("\"", 5008), Tuple.Create(Tuple.Create("", 4907), Tuple.Create<System.Object, System.Int32>(Url.Action("ConfigTeamRoomGet", "CommitStream", new { token = teamRoomSummary.OidToken }), 4907), false));

#line default
#line hidden
            WriteLiteral(">\r\n\t<link");
            
            #line 65 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"commitstream-mention-url\"");

#line default
#line hidden
            
            #line 65 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 5049), Tuple.Create("\"", 5116), Tuple.Create(Tuple.Create("", 5056), Tuple.Create<System.Object, System.Int32>(new ElviRa.Web.V1Url("~/assetdetail.v1?number=").FullUri.AbsoluteUri, 5056), false));

#line default
#line hidden
            WriteLiteral(">\r\n\r\n\t<link");
            
            #line 67 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"scorecard-url\"");

#line default
#line hidden
            
            #line 67 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 5148), Tuple.Create("\"", 5234), Tuple.Create(Tuple.Create("", 5155), Tuple.Create<System.Object, System.Int32>(Url.Action("ForTeamRoom", "Scorecard", new { token = teamRoomSummary.OidToken }), 5155), false));

#line default
#line hidden
            WriteLiteral(">\r\n\t<link");
            
            #line 68 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"dependency-board\"");

#line default
#line hidden
            
            #line 68 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 5267), Tuple.Create("\"", 5391), Tuple.Create(Tuple.Create("", 5274), Tuple.Create<System.Object, System.Int32>(Url.Action("DependencyBoardPanel", "DependencyBoard", new { token = teamRoomSummary.OidToken, canEdit = true }), 5274), false));

#line default
#line hidden
            WriteLiteral(" data-label-name=\"");
            
            #line 68 "..\..\Views\TeamRoom\Show.cshtml"
                                                                                                                                                 Write(l("PlanningRoom'Panel'DependencyBoard"));

#line default
#line hidden
            WriteLiteral("\"");
            WriteLiteral(">\r\n\t<link");
            
            #line 69 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"iteration-planning-board\"");

#line default
#line hidden
            
            #line 69 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 5491), Tuple.Create("\"", 5605), Tuple.Create(Tuple.Create("", 5498), Tuple.Create<System.Object, System.Int32>(Url.Action("IterationPlanningBoardPanel", "DependencyBoard", new { token = teamRoomSummary.OidToken }), 5498), false));

#line default
#line hidden
            WriteLiteral(" data-label-name=\"");
            
            #line 69 "..\..\Views\TeamRoom\Show.cshtml"
                                                                                                                      Write(l("TeamRoom'Tab'IterationPlanningBoard"));

#line default
#line hidden
            WriteLiteral("\"");
            WriteLiteral(">\r\n\t<link");
            
            #line 70 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"progression-board\"");

#line default
#line hidden
            
            #line 70 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 5699), Tuple.Create("\"", 5789), Tuple.Create(Tuple.Create("", 5706), Tuple.Create<System.Object, System.Int32>(Url.Action("Index", "ProgressionBoard", new { token = teamRoomSummary.OidToken }), 5706), false));

#line default
#line hidden
            WriteLiteral(">\r\n\t<link");
            
            #line 71 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"goals-url\"");

#line default
#line hidden
            
            #line 71 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 5815), Tuple.Create("\"", 5877), Tuple.Create(Tuple.Create("", 5822), Tuple.Create<System.Object, System.Int32>(UrlResolver.GadgetPath("/Gadgets/TeamRoom/GoalList"), 5822), false));

#line default
#line hidden
            WriteLiteral(" data-label-name=\"");
            
            #line 71 "..\..\Views\TeamRoom\Show.cshtml"
                                                                                    Write(l("TeamRoom'Tab'Goals"));

#line default
#line hidden
            WriteLiteral("\"");
            WriteLiteral(">\r\n\t<link");
            
            #line 72 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"issues-url\"");

#line default
#line hidden
            
            #line 72 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 5947), Tuple.Create("\"", 6010), Tuple.Create(Tuple.Create("", 5954), Tuple.Create<System.Object, System.Int32>(UrlResolver.GadgetPath("/Gadgets/TeamRoom/IssueList"), 5954), false));

#line default
#line hidden
            WriteLiteral(" data-label-name=\"");
            
            #line 72 "..\..\Views\TeamRoom\Show.cshtml"
                                                                                    Write(l("TeamRoom'Tab'Issues"));

#line default
#line hidden
            WriteLiteral("\"");
            WriteLiteral(">\r\n\t<link");
            
            #line 73 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"retrospectives-url\"");

#line default
#line hidden
            
            #line 73 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 6089), Tuple.Create("\"", 6160), Tuple.Create(Tuple.Create("", 6096), Tuple.Create<System.Object, System.Int32>(UrlResolver.GadgetPath("/Gadgets/TeamRoom/RetrospectiveList"), 6096), false));

#line default
#line hidden
            WriteLiteral(" data-label-name=\"");
            
            #line 73 "..\..\Views\TeamRoom\Show.cshtml"
                                                                                                   Write(l("TeamRoom'Tab'Retrospectives"));

#line default
#line hidden
            WriteLiteral("\"");
            WriteLiteral(">\r\n\t<link");
            
            #line 74 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"close-iteration-url\"");

#line default
#line hidden
            
            #line 74 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 6248), Tuple.Create("\"", 6337), Tuple.Create(Tuple.Create("", 6255), Tuple.Create<System.Object, System.Int32>(Url.Action("ForTeamRoom", "CloseIteration", new { token = teamRoomSummary.OidToken }), 6255), false));

#line default
#line hidden
            WriteLiteral(" data-label-name=\"");
            
            #line 74 "..\..\Views\TeamRoom\Show.cshtml"
                                                                                                                      Write(l("TeamRoom'Tab'CloseIteration"));

#line default
#line hidden
            WriteLiteral("\"");
            WriteLiteral(">\r\n\t<link");
            
            #line 75 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"member-capacity-url\"");

#line default
#line hidden
            
            #line 75 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 6425), Tuple.Create("\"", 6493), Tuple.Create(Tuple.Create("", 6432), Tuple.Create<System.Object, System.Int32>(UrlResolver.GadgetPath("/Gadgets/TeamRoom/MemberCapacity"), 6432), false));

#line default
#line hidden
            WriteLiteral(" data-label-name=\"");
            
            #line 75 "..\..\Views\TeamRoom\Show.cshtml"
                                                                                        Write(l("TeamRoom'Tab'MemberCapacity"));

#line default
#line hidden
            WriteLiteral("\"");
            WriteLiteral(">\r\n\t<link");
            
            #line 76 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"member-planning-url\"");

#line default
#line hidden
            
            #line 76 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 6581), Tuple.Create("\"", 6670), Tuple.Create(Tuple.Create("", 6588), Tuple.Create<System.Object, System.Int32>(Url.Action("ForTeamRoom", "MemberPlanning", new { token = teamRoomSummary.OidToken }), 6588), false));

#line default
#line hidden
            WriteLiteral(" data-label-name=\"");
            
            #line 76 "..\..\Views\TeamRoom\Show.cshtml"
                                                                                                                Write(l("TeamRoom'Tab'MemberPlanning"));

#line default
#line hidden
            WriteLiteral("\"");
            WriteLiteral(">\r\n\t<link");
            
            #line 77 "..\..\Views\TeamRoom\Show.cshtml"
WriteLiteral(" rel=\"calendar-url\"");

#line default
#line hidden
            
            #line 77 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 6751), Tuple.Create("\"", 6844), Tuple.Create(Tuple.Create("", 6758), Tuple.Create<System.Object, System.Int32>(Url.Action("CalendarPanel", "Calendar", new { token = teamRoomSummary.OidToken }), 6758), false));

#line default
#line hidden
            WriteLiteral(" data-label-name=\"");
            
            #line 77 "..\..\Views\TeamRoom\Show.cshtml"
                                                                                   Write(l("TeamRoom'Tab'Calendar"));

#line default
#line hidden
            WriteLiteral("\"");
            WriteLiteral(">\r\n");
            
            #line 78 "..\..\Views\TeamRoom\Show.cshtml"

});

#line default
#line hidden
            WriteLiteral("\r\n<div");
            WriteLiteral(" class=\"teamroom-header\"");
            WriteLiteral(">\r\n\t<div");
            WriteLiteral(" class=\"persona-filters\"");
            WriteLiteral(">\r\n");
            WriteLiteral("\t\t");
            
            #line 83 "..\..\Views\TeamRoom\Show.cshtml"
   Write(Html.Partial("_owners", new 
           System.Web.Mvc.ViewDataDictionary { { "ownerList", ownerList } }));
            
            #line default
            #line hidden
            WriteLiteral("\r\n\t\t<div");
            WriteLiteral(" id=\"standup-tool-id\"");
            WriteLiteral("></div>\r\n\t</div>\r\n");
            
            #line 85 "..\..\Views\TeamRoom\Show.cshtml"
    if (ViewData["allReleases"] != null)
    { 
    
#line default
#line hidden
            WriteLiteral("\t<div");
            WriteLiteral(" class=\"release-details-container\"");
            WriteLiteral(">\r\n\t\t<div");
            WriteLiteral(" class=\"releases\"");
            WriteLiteral(">\r\n\t\t\t<select");
            WriteLiteral(" id=\"currRls\"");
            WriteLiteral(" class=\"current-release\"");
            WriteLiteral("></select>\r\n\t\t\t<span");
            WriteLiteral(" style=\"font-size:x-small\"");
            WriteLiteral(">");
            
            #line 88 "..\..\Views\TeamRoom\Show.cshtml"
Write(l("TeamRoom'Release'Dropdown'HelpText"));

#line default
#line hidden
            WriteLiteral("</span>\r\n\t\t</div>\r\n\t</div>\r\n");
            
            #line 90 "..\..\Views\TeamRoom\Show.cshtml"
    }
    
#line default
#line hidden
            WriteLiteral("\t<div");
            WriteLiteral(" class=\"room-metrics\"");
            WriteLiteral(">\r\n");
            
            #line 92 "..\..\Views\TeamRoom\Show.cshtml"
    if (!isKanban)
    { 
#line default
#line hidden
            WriteLiteral("\t\t\t\t<div");
            WriteLiteral(" class=\"iteration-details-container\"");
            WriteLiteral(">\r\n\t\t\t\t\t<div");
            WriteLiteral(" class=\"iterations\"");
            WriteLiteral(">\r\n\t\t\t\t\t\t<select");
            WriteLiteral(" class=\"current-iteration\"");
            WriteLiteral("></select>\r\n\t\t\t\t\t\t<div");
            WriteLiteral(" class=\"current-estimate-sum\"");
            WriteLiteral(">\r\n\t\t\t\t\t\t\t");
            WriteLiteral("<a");
            WriteLiteral(" class=\"asset-hover open-by-name iteration-details spaced-group-4\"");
            WriteLiteral(" data-assettype=\"Timebox\"");
            
            #line 96 "..\..\Views\TeamRoom\Show.cshtml"
WriteAttribute("href", Tuple.Create(" href=\"", 7689), Tuple.Create("\"", 7766), Tuple.Create(Tuple.Create("", 7696), Tuple.Create<System.Object, System.Int32>(Url.Action("SelectedIterationSummary", new { oid = teamRoomSummary.ID }), 7696), false));

#line default
#line hidden
            WriteLiteral(" data-hoverhref=\"");
            
            #line 96 "..\..\Views\TeamRoom\Show.cshtml"
                                                                                                                                  Write(Url.Action("SelectedIterationHover", new { oid = teamRoomSummary.ID }));

#line default
#line hidden
            WriteLiteral("\"");
            WriteLiteral(" data-hovernocache=\"true\"");
            WriteLiteral(">");
            
            #line 96 "..\..\Views\TeamRoom\Show.cshtml"
                                                                                                                                                                                                     Write(AssetIcon("Timebox"));

#line default
#line hidden
            WriteLiteral("</a>\r\n\t\t\t\t\t\t\t<span>");
            
            #line 97 "..\..\Views\TeamRoom\Show.cshtml"
Write(l("Total"));

#line default
#line hidden
            WriteLiteral(" <span");
            WriteLiteral(" class=\"value\"");
            WriteLiteral("></span></span>\r\n\t\t\t\t\t\t<span");
            WriteLiteral(" class=\"units\"");
            WriteLiteral(">\r\n");
            
            #line 99 "..\..\Views\TeamRoom\Show.cshtml"
if (calcByCount) {
#line default
#line hidden
            
            #line 99 "..\..\Views\TeamRoom\Show.cshtml"
Write(l("Unit'Items"));

#line default
#line hidden
            
            #line 99 "..\..\Views\TeamRoom\Show.cshtml"
                   
} else {
#line default
#line hidden
            
            #line 99 "..\..\Views\TeamRoom\Show.cshtml"
Write(l("Unit`Estimate`Short"));

#line default
#line hidden
            
            #line 99 "..\..\Views\TeamRoom\Show.cshtml"
                                                     
}

#line default
#line hidden
            WriteLiteral("\t\t\t\t\t\t</span>\r\n\t\t\t\t\t\t</div>\r\n\t\t\t\t\t</div>\r\n\t\t\t\t</div>\r\n");
            
            #line 102 "..\..\Views\TeamRoom\Show.cshtml"
				WriteLiteral("\t\t\t\t<div");
            WriteLiteral(" id=\"average-velocity\"");
            WriteLiteral("></div>\r\n");
            
            #line 104 "..\..\Views\TeamRoom\Show.cshtml"
				WriteLiteral("\t\t\t\t<div");
            WriteLiteral(" id=\"average-velocity-in-context\"");
            WriteLiteral("></div>\r\n");
            
            #line 106 "..\..\Views\TeamRoom\Show.cshtml"
				WriteLiteral("\t\t\t\t<div");
            WriteLiteral(" id=\"burndown-chart\"");
            WriteLiteral("></div>\r\n");
            
            #line 107 "..\..\Views\TeamRoom\Show.cshtml"
    }
    else
    {
#line default
#line hidden
            WriteLiteral("\t\t\t<div");
            WriteLiteral(" id=\"average-cycle-time\"");
            WriteLiteral("></div>\r\n");
            
            #line 109 "..\..\Views\TeamRoom\Show.cshtml"
			WriteLiteral("\t\t\t<div");
            WriteLiteral(" id=\"work-in-progress\"");
            WriteLiteral("></div>\r\n");
            
            #line 110 "..\..\Views\TeamRoom\Show.cshtml"
			WriteLiteral("\t\t\t<div");
            WriteLiteral(" id=\"averageThroughput\"");
            WriteLiteral("></div>\r\n");
            
            #line 111 "..\..\Views\TeamRoom\Show.cshtml"
			WriteLiteral("\t\t\t<div");
            WriteLiteral(" id=\"cumulative-flow-chart\"");
            WriteLiteral("></div>\r\n");
            
            #line 112 "..\..\Views\TeamRoom\Show.cshtml"
    }
    
#line default
#line hidden
            WriteLiteral("\t</div>\r\n\r\n\t<a");
            WriteAttribute("href", Tuple.Create(" href=", 8518), Tuple.Create("", 8536), Tuple.Create(Tuple.Create("", 8524), Tuple.Create<System.Object, System.Int32>(rooms2Url, 8524), false));
            WriteLiteral("><button");
            WriteLiteral(" class=\"confirm-btn\"");
            WriteLiteral(">");
            
            #line 114 "..\..\Views\TeamRoom\Show.cshtml"
                                                                    Write(ViewData["goToRooms2"]);

#line default
#line hidden
            WriteLiteral("</button></a>\r\n</div>\r\n\r\n<div");
            WriteLiteral(" class=\"navigation\"");
            WriteLiteral(">\r\n\t<ol></ol>\r\n\t<div");
            WriteLiteral(" class=\"back\"");
            WriteLiteral(">&lt;&lt;</div>\r\n\t<div");
            WriteLiteral(" class=\"forward\"");
            WriteLiteral(">&gt;&gt;</div>\r\n\t<div");
            WriteLiteral(" class=\"navigation-controls\"");
            WriteLiteral(">\r\n\t\t<div");
            WriteLiteral(" class=\"toggle-header\"");
            WriteLiteral(" data-trackingid=\"room-toggle-header\"");
            WriteLiteral(">\r\n");
            WriteLiteral("\t\t\t");
            
            #line 121 "..\..\Views\TeamRoom\Show.cshtml"
   Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("chevron", "", "toggle-chevron")));
            
            #line default
            #line hidden
            WriteLiteral("\r\n\t\t</div>\r\n\t</div>\r\n</div>\r\n\r\n<div");
            WriteLiteral(" class=\"panel-wrapper\"");
            WriteLiteral(">\r\n\t<div");
            WriteLiteral(" class=\"panels\"");
            WriteLiteral(">\r\n\t\t<ol>\r\n\t\t\t<li");
            WriteLiteral(" class=\"backlog\"");
            WriteLiteral(">\r\n\t\t\t\t<div>\r\n\t\t\t\t\t<h2>\r\n");
            WriteLiteral("\t\t\t\t\t\t");
            
            #line 131 "..\..\Views\TeamRoom\Show.cshtml"
Write(l("TeamRoom'Tab'Backlog"));

#line default
#line hidden
            WriteLiteral("\r\n\t\t\t\t\t\t<button");
            WriteLiteral(" class=\"iconButton standAlone\"");
            WriteLiteral(">\r\n");
            WriteLiteral("\t\t\t\t\t\t\t");
            
            #line 133 "..\..\Views\TeamRoom\Show.cshtml"
		   Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("refresh", "", "reload")));
            
            #line default
            #line hidden
            WriteLiteral("\r\n\t\t\t\t\t\t</button>\r\n\t\t\t\t\t\t<a");
            WriteLiteral(" data-href=\"menu:AddNewInTeamRoom?RoomContext=");
            
            #line 135 "..\..\Views\TeamRoom\Show.cshtml"
                                                                                           Write(teamRoomSummary.OidToken);

#line default
#line hidden
            WriteLiteral("\"");
            WriteLiteral(" class=\"asset-action add-new-asset iconButton standAlone\"");
            WriteLiteral(">");
            WriteLiteral(" ");
            
            #line 135 "..\..\Views\TeamRoom\Show.cshtml"
                                                                                                                                                                                                 Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("add", "")));

#line default
#line hidden
            WriteLiteral(" </a>\r\n\t\t\t\t\t\t<button");
            WriteLiteral(" class=\"iconButton standAlone filter-menu-button\"");
            WriteLiteral(">\r\n");
            WriteLiteral("\t\t\t\t\t\t\t");
            
            #line 137 "..\..\Views\TeamRoom\Show.cshtml"
		   Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("more_menu_vert", "")));
            
            #line default
            #line hidden
            WriteLiteral("\r\n\t\t\t\t\t\t</button>\r\n\t\t\t\t\t</h2>\r\n\t\t\t\t\t<div");
            WriteLiteral(" class=\"backlog-filters\"");
            WriteLiteral(" style=\"display:none\"");
            WriteLiteral(">\r\n");
            
            #line 140 "..\..\Views\TeamRoom\Show.cshtml"
						  if (hasEstimably) {
            
#line default
#line hidden
            WriteLiteral("\t\t\t\t\t\t\t<label");
            WriteLiteral(" class=\"toggle-estimably-filter filter\"");
            WriteLiteral("><input");
            WriteLiteral(" type=\"checkbox\"");
            WriteLiteral(" id=\"toggle-estimably-filter\"");
            WriteLiteral(" />");
            
            #line 141 "..\..\Views\TeamRoom\Show.cshtml"
																							Write(l("TeamRoom`Backlog`ToggleEstimablyFilter"));

#line default
#line hidden
            WriteLiteral("</label>\r\n");
            
            #line 142 "..\..\Views\TeamRoom\Show.cshtml"
						  }
            
#line default
#line hidden
            WriteLiteral("\t\t\t\t\t\t<label");
            WriteLiteral(" class=\"toggle-forecast filter\"");
            WriteLiteral("><input");
            WriteLiteral(" type=\"checkbox\"");
            WriteLiteral(" id=\"toggle-forecast\"");
            WriteLiteral(" />");
            
            #line 143 "..\..\Views\TeamRoom\Show.cshtml"
																			 Write(l("TeamRoom`Backlog`ToggleForecast"));

#line default
#line hidden
            WriteLiteral("</label>\r\n");
            
            #line 144 "..\..\Views\TeamRoom\Show.cshtml"
						if (!isKanban) {
            
#line default
#line hidden
            WriteLiteral("\t\t\t\t\t\t\t<label");
            WriteLiteral(" class=\"toggle-unplanned filter\"");
            WriteLiteral("><input");
            WriteLiteral(" type=\"checkbox\"");
            WriteLiteral(" id=\"toggle-unplanned\"");
            WriteLiteral(" />");
            
            #line 145 "..\..\Views\TeamRoom\Show.cshtml"
																				  Write(l("TeamRoom`Backlog`ToggleUnplanned"));

#line default
#line hidden
            WriteLiteral("</label>\r\n");
            
            #line 146 "..\..\Views\TeamRoom\Show.cshtml"
						}
            
#line default
#line hidden
            WriteLiteral("\t\t\t\t\t</div>\r\n\r\n");
            
            #line 149 "..\..\Views\TeamRoom\Show.cshtml"
				WriteLiteral("\t\t\t\t\t");
            
            #line 150 "..\..\Views\TeamRoom\Show.cshtml"
Write(Html.Partial("_infinite-scroll-window"));

#line default
#line hidden
            WriteLiteral("\r\n\t\t\t\t</div>\r\n\t\t\t</li>\r\n\t\t\t<li");
            WriteLiteral(" class=\"board\"");
            WriteLiteral(">\r\n\t\t\t\t<div>\r\n\t\t\t\t\t<div");
            WriteLiteral(" class=\"window\"");
            WriteLiteral(">\r\n\r\n\t\t\t\t\t</div>\r\n\t\t\t\t</div>\r\n\t\t\t</li>\r\n\t\t\t<li");
            WriteLiteral(" class=\"done\"");
            WriteLiteral(">\r\n\t\t\t\t<div>\r\n\t\t\t\t<h2>");
            
            #line 162 "..\..\Views\TeamRoom\Show.cshtml"
Write(l("TeamRoom'Tab'Done"));

#line default
#line hidden
            WriteLiteral("\r\n\t\t\t\t\t<span");
            WriteLiteral(" class=\"iconButton\"");
            WriteLiteral(">\r\n");
            WriteLiteral("\t\t\t\t\t\t");
            
            #line 164 "..\..\Views\TeamRoom\Show.cshtml"
				   Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("refresh", "", "reload")));
            
            #line default
            #line hidden
            WriteLiteral("\r\n\t\t\t\t\t</span>\r\n\t\t\t\t</h2>\r\n");
            WriteLiteral("\t\t\t\t");
            
            #line 167 "..\..\Views\TeamRoom\Show.cshtml"
       Write(Html.Partial("_infinite-scroll-window"));

#line default
#line hidden
            WriteLiteral("\r\n\t\t\t\t</div>\r\n\t\t\t</li>\r\n\t\t\t<li");
            WriteLiteral(" class=\"conversations\"");
            WriteLiteral(">\r\n\t\t\t\t<div>\r\n\t\t\t\t\t<div");
            WriteLiteral(" class=\"stream-title-area\"");
            WriteLiteral(">\r\n\t\t\t\t\t\t<div");
            WriteLiteral(" class=\"title-container\"");
            WriteLiteral(">\r\n\t\t\t\t\t\t\t<h2>\r\n");
            WriteLiteral("\t\t\t\t\t\t\t\t");
            
            #line 174 "..\..\Views\TeamRoom\Show.cshtml"
Write(l("TeamRoom'Tab'Conversations"));

#line default
#line hidden
            WriteLiteral("\r\n\t\t\t\t\t\t\t\t<span");
            WriteLiteral(" class=\"iconButton\"");
            WriteLiteral(">\r\n");
            WriteLiteral("\t\t\t\t\t\t\t\t\t");
            
            #line 176 "..\..\Views\TeamRoom\Show.cshtml"
			   Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("refresh", "", "reload")));
            
            #line default
            #line hidden
            WriteLiteral("\r\n\t\t\t\t\t\t\t\t</span>\r\n\t\t\t\t\t\t\t</h2>\r\n\t\t\t\t\t\t</div>\r\n\t\t\t\t\t\t<div");
            WriteLiteral(" class=\"find-container\"");
            WriteLiteral(">\r\n\t\t\t\t\t\t\t<div");
            WriteLiteral(" class=\"wrapper findwrapper\"");
            WriteLiteral(" style=\"display:none\"");
            WriteLiteral(">\r\n\t\t\t\t\t\t\t\t<input");
            WriteLiteral(" type=\"text\"");
            WriteLiteral(" placeholder=\"Find...\"");
            WriteLiteral(" class=\"find-input\"");
            WriteLiteral(">\r\n\t\t\t\t\t\t\t</div>\r\n              <div");
            WriteLiteral(" class=\"wrapper\"");
            WriteLiteral(">\r\n                <div");
            WriteLiteral(" class=\"conversations-find\"");
            WriteLiteral(">\r\n                  <span");
            WriteLiteral(" class=\"ico find\"");
            WriteLiteral(">\r\n");
            WriteLiteral("                    ");
            
            #line 188 "..\..\Views\TeamRoom\Show.cshtml"
               Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("search-icon", "Find")));
            
            #line default
            #line hidden
            WriteLiteral("\r\n                  </span>\r\n                </div>\r\n              </div>\r\n" +
"              <div");
            WriteLiteral(" class=\"wrapper \"");
            WriteLiteral(">\r\n                <div");
            WriteLiteral(" class=\"conversations-find-clear\"");
            WriteLiteral(" style=\"display:none;\"");
            WriteLiteral(">\r\n                  <span");
            WriteLiteral(" class=\"icon clear\"");
            WriteLiteral(">\r\n");
            WriteLiteral("                    ");
            
            #line 194 "..\..\Views\TeamRoom\Show.cshtml"
               Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("close", "Hide Find")));
            
            #line default
            #line hidden
            WriteLiteral("\r\n                  </span>\r\n                </div>\r\n              </div>\r\n\t\t\t" +
"\t\t\t</div>\r\n\t\t\t\t\t</div>\r\n");
            WriteLiteral("\t\t\t\t");
            
            #line 198 "..\..\Views\TeamRoom\Show.cshtml"
       Write(Html.Partial("_infinite-scroll-window"));

#line default
#line hidden
            WriteLiteral("\r\n\t\t\t\t</div>\r\n\t\t\t</li>\r\n\t\t\t<li");
            WriteLiteral(" class=\"activity-stream\"");
            WriteLiteral(">\r\n\t\t\t  <div>\r\n\t\t\t\t<h2>\r\n");
            WriteLiteral("\t\t\t\t\t");
            
            #line 203 "..\..\Views\TeamRoom\Show.cshtml"
Write(l("TeamRoom'Tab'ActivityStream"));

#line default
#line hidden
            WriteLiteral("\r\n\t\t\t\t\t<span");
            WriteLiteral(" class=\"iconButton\"");
            WriteLiteral(">\r\n");
            WriteLiteral("\t\t\t\t\t\t");
            
            #line 205 "..\..\Views\TeamRoom\Show.cshtml"
				   Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("refresh", "", "reload")));
            
            #line default
            #line hidden
            WriteLiteral("\r\n\t\t\t\t\t</span>\r\n\t\t\t\t</h2>\r\n\t\t\t\t<div");
            WriteLiteral(" class=\"window\"");
            WriteLiteral(">\r\n\t\t\t\t\t<dl");
            WriteLiteral(" class=\"stream\"");
            WriteLiteral("></dl>\r\n\t\t\t\t</div>\r\n\t\t\t  </div>\r\n\t\t\t</li>\r\n");
            
            #line 211 "..\..\Views\TeamRoom\Show.cshtml"
 if (hasEstimably) {
            
#line default
#line hidden
            WriteLiteral("\t\t\t\t<li");
            WriteLiteral(" class=\"estimably\"");
            WriteLiteral(">\r\n\t\t\t\t\t<div>\r\n\t\t\t\t\t\t<h2>");
            
            #line 213 "..\..\Views\TeamRoom\Show.cshtml"
															Write(l("TeamRoom'Tab'Estimably"));

#line default
#line hidden
            WriteLiteral("</h2>\r\n\t\t\t\t\t\t<div");
            WriteLiteral(" class=\"window\"");
            WriteLiteral("></div>\r\n\t\t\t\t\t</div>\r\n\t\t\t\t</li>\r\n");
            
            #line 216 "..\..\Views\TeamRoom\Show.cshtml"
			}
            
#line default
#line hidden
            WriteLiteral("\t\t\t<li");
            WriteLiteral(" class=\"scorecard\"");
            WriteLiteral(">\r\n\t\t\t\t<div></div>\r\n\t\t\t</li>\r\n\t\t\t<li");
            WriteLiteral(" class=\"commitstreamnew\"");
            WriteLiteral(">\r\n\t\t\t\t<div");
            WriteLiteral(" id=\"cs-panel-commits-new\"");
            WriteLiteral("></div>\r\n\t\t\t</li>\r\n\t\t\t<li");
            WriteLiteral(" class=\"commitstream\"");
            WriteLiteral(">\r\n\t\t\t\t<div");
            WriteLiteral(" id=\"cs-panel-commits\"");
            WriteLiteral("></div>\r\n\t\t\t</li>\r\n\t\t</ol>\r\n\t</div>\r\n</div>\r\n\r\n");
            
            #line 227 "..\..\Views\TeamRoom\Show.cshtml"
 if (firstTime) { 
#line default
#line hidden
            WriteLiteral("<div");
            WriteLiteral(" class=\"teamroom-intro\"");
            WriteLiteral("></div>\r\n");
            
            #line 228 "..\..\Views\TeamRoom\Show.cshtml"
}
#line default
#line hidden
            WriteLiteral("\r\n\r\n");
            
            #line 230 "..\..\Views\TeamRoom\Show.cshtml"
ScriptSite.Uses("V1.TeamRoom.Iterations");

#line default
#line hidden
            
            #line 230 "..\..\Views\TeamRoom\Show.cshtml"
            ScriptSite.Uses("V1.TeamRoom.Plugin");

#line default
#line hidden
            
            #line 230 "..\..\Views\TeamRoom\Show.cshtml"
                                                   ScriptSite.Uses("V1.MixInToPojo");

#line default
#line hidden
            
            #line 230 "..\..\Views\TeamRoom\Show.cshtml"
                                                                             ScriptSite.Uses("V1.Time");

#line default
#line hidden
            
            #line 230 "..\..\Views\TeamRoom\Show.cshtml"
                                                                                                 ScriptSite.Uses("V1.Url");

#line default
#line hidden
            
            #line 230 "..\..\Views\TeamRoom\Show.cshtml"
                                                                                                                          ScriptSite.Uses("V1.Tmpl");

#line default
#line hidden
            WriteLiteral("\r\n");
            
            #line 231 "..\..\Views\TeamRoom\Show.cshtml"
  
                using (Html.RegisterIsolatedScript(ScriptSite)) {
        
#line default
#line hidden
            WriteLiteral("\t");
            WriteLiteral("\r\n\t\tvar initialData = {\r\n\t\t\tteamRoomViewData: {\r\n\t\t\t\tstrings: ");
            
            #line 235 "..\..\Views\TeamRoom\Show.cshtml"
                    Write(json(strings));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\tmountElement: $(\".main.teamroom\"),\r\n\t\t\t\tallIterations : ");
            
            #line 237 "..\..\Views\TeamRoom\Show.cshtml"
						   Write(json(ViewData["allIterations"]));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\tallReleases : ");
            
            #line 238 "..\..\Views\TeamRoom\Show.cshtml"
					   Write(json(ViewData["allReleases"]));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\taverageVelocity: ");
            
            #line 239 "..\..\Views\TeamRoom\Show.cshtml"
						 Write(fnc("{0:0.00}", ViewData["averageVelocity"] ?? 0));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\tconversationSpeaker: ");
            
            #line 240 "..\..\Views\TeamRoom\Show.cshtml"
						  Write(json(conversationSpeaker));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\tteamRoomOptions: ");
            
            #line 241 "..\..\Views\TeamRoom\Show.cshtml"
						Write(json(ViewData["teamRoomOptions"]));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\tteamRoomSummary: ");
            
            #line 242 "..\..\Views\TeamRoom\Show.cshtml"
						Write(json(teamRoomSummary.OidToken));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\tpluginsData: ");
            
            #line 243 "..\..\Views\TeamRoom\Show.cshtml"
					Write(json(plugins));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\tregisteredPluginsData: ");
            
            #line 244 "..\..\Views\TeamRoom\Show.cshtml"
							Write(json(registeredPlugins));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\tfirstTime: ");
            
            #line 245 "..\..\Views\TeamRoom\Show.cshtml"
					  Write(json(firstTime));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\tisKanban: ");
            
            #line 246 "..\..\Views\TeamRoom\Show.cshtml"
					 Write(json(isKanban));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\tisIterationPlanningBoard: ");
            
            #line 247 "..\..\Views\TeamRoom\Show.cshtml"
							 Write(json(isIterationPlanningBoard));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\taggregationType: ");
            
            #line 248 "..\..\Views\TeamRoom\Show.cshtml"
						Write(json(ViewData["aggregationType"]));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\tisNewBoard: ");
            
            #line 249 "..\..\Views\TeamRoom\Show.cshtml"
					   Write(json(isNewBoard));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\tinstalledPanels:  ");
            
            #line 250 "..\..\Views\TeamRoom\Show.cshtml"
						  Write(json(installedPanels));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\tisCapacityTrackingEnabled: ");
            
            #line 251 "..\..\Views\TeamRoom\Show.cshtml"
								 Write(json(isCapacityTrackingEnabled));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\tmaxUploadBytes: ");
            
            #line 252 "..\..\Views\TeamRoom\Show.cshtml"
						 Write(json(maxUploadBytes));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\tcommitStream: {\r\n\t\t\t\t\tisAvailable: ");
            
            #line 254 "..\..\Views\TeamRoom\Show.cshtml"
							Write(json(ViewData["commitStreamNewAvailable"]));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\t\tplatformUrl: ");
            
            #line 255 "..\..\Views\TeamRoom\Show.cshtml"
						   Write(json(ViewData["platformUrl"]));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\t\tproxyUrl: ");
            
            #line 256 "..\..\Views\TeamRoom\Show.cshtml"
						 Write(json(ViewData["proxyUrl"]));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\t\tstreamId: ");
            
            #line 257 "..\..\Views\TeamRoom\Show.cshtml"
						 Write(json(ViewData["streamId"]));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\t\tbaseUrl: ");
            
            #line 258 "..\..\Views\TeamRoom\Show.cshtml"
						Write(json(ViewData["appBaseUrl"]));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\t\tglobalStreamId: ");
            
            #line 259 "..\..\Views\TeamRoom\Show.cshtml"
							Write(json(ViewData["globalStreamId"]));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\t\t}\r\n\t\t\t},\r\n\t\t\tisKanban: ");
            
            #line 262 "..\..\Views\TeamRoom\Show.cshtml"
				Write(json(isKanban));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\tburndownChart: {\r\n\t\t\t\tmountElement: document.getElementById(\"burndown-chart\"),\r\n\t\t\t\tclassName: \"burndown\",\r\n\t\t\t\ttitle: \"");
            
            #line 265 "..\..\Views\TeamRoom\Show.cshtml"
					Write(l("TeamRoomIterationBurndownGraph`Title"));

#line default
#line hidden
            WriteLiteral("\",\r\n\t\t\t\tsrc: \"");
            
            #line 266 "..\..\Views\TeamRoom\Show.cshtml"
				  Write(Html.Raw(UrlResolver.MvcAction("GetEmbeddedReport", "Report", new { report = "EmbeddedSprintBurndown", alt = "Redux", iw = true })));

#line default
#line hidden
            WriteLiteral("\",\r\n\t\t\t\tlarge: \"");
            
            #line 267 "..\..\Views\TeamRoom\Show.cshtml"
				  Write(Html.Raw(UrlResolver.MvcAction("GetReport", "Report", new { report = "SprintBurndown", alt = "Redux", scopeParams = "{ 'mode':  { 'value': 'temporary' } }", propertyParams = "{ 'applyInlineDefaults': true}" })));

#line default
#line hidden
            WriteLiteral("\"\r\n\t\t\t},\r\n\t\t\tapiUrls: ");
            
            #line 269 "..\..\Views\TeamRoom\Show.cshtml"
				Write(reportApiUrls);

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\tcalcByCount: ");
            
            #line 270 "..\..\Views\TeamRoom\Show.cshtml"
					Write(json(ViewData["calcByCount"]));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\tcumulativeFlowChart:\r\n\t\t\t{\r\n\t\t\t\tmountElement: document.getElementById(\"cumulative-flow-chart\"),\r\n\t\t\t\tclassName: \"cumulativeflow\",\r\n\t\t\t\ttitle: \"");
            
            #line 273 "..\..\Views\TeamRoom\Show.cshtml"
					Write(l("TeamRoomCumulativeFlowGraph'Title"));

#line default
#line hidden
            WriteLiteral("\",\r\n\t\t\t\tsrc: \"");
            
            #line 274 "..\..\Views\TeamRoom\Show.cshtml"
				  Write(Html.Raw(UrlResolver.MvcAction("GetEmbeddedReport", "Report", new { report = "EmbeddedWorkitemCumulativeFlow", alt = "Redux", scopeParams = cumulativeFlowParams, iw = true })));

#line default
#line hidden
            WriteLiteral("\",\r\n\t\t\t\tlarge: \"");
            
            #line 275 "..\..\Views\TeamRoom\Show.cshtml"
				  Write(Html.Raw(UrlResolver.MvcAction("GetReport", "Report", new { report = "InlineTeamRoomWorkitemCumulativeFlow", alt = "Redux", scopeParams = "{ 'mode':  { 'value': 'temporary' }}", propertyParams = "{ 'applyInlineDefaults': true, 'autoRun': true, 'skipPersist': true}" })));

#line default
#line hidden
            WriteLiteral("\"\r\n\t\t\t},\r\n\t\t\taverageCycleTimeData: {\r\n\t\t\t\tparams: ");
            
            #line 277 "..\..\Views\TeamRoom\Show.cshtml"
					Write(averageCycleTimeParams);

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\tlabel: \"");
            
            #line 278 "..\..\Views\TeamRoom\Show.cshtml"
					 Write(l("TeamRoom`SparkLine`CycleTime"));

#line default
#line hidden
            WriteLiteral("\",\r\n\t\t\t\tmountElement: document.getElementById(\"average-cycle-time\"),\r\n\t\t\t\tcycleRangeIsSpecified: ");
            
            #line 280 "..\..\Views\TeamRoom\Show.cshtml"
						 Write(json(CycleRangeIsSpecified));

#line default
#line hidden
            WriteLiteral("\r\n\t\t\t},\r\n\t\t\tvelocityData: {\r\n\t\t\t\tmountElement: document.getElementById(\"av" +
"erage-velocity\"),\r\n\t\t\t\tchartUrl: \"");
            
            #line 283 "..\..\Views\TeamRoom\Show.cshtml"
				  Write(Html.Raw(UrlResolver.MvcAction("GetReport", "Report", new { report = "VelocityTrend", alt = "Redux", scopeParams = "{ 'mode':  { 'value': 'temporary' } }", propertyParams = "{ 'applyInlineDefaults': true}" })));

#line default
#line hidden
            WriteLiteral("\",\r\n\t\t\t\tvelocityUrl: \"");
            
            #line 284 "..\..\Views\TeamRoom\Show.cshtml"
				  Write(Html.Raw(Url.HttpRouteUrl("ReportsApi", new {
					report = "Velocity",
					teamRoomOid = teamRoomSummary.OidToken,
					sprintOid = teamRoomSummary.ScheduleOid,
					teamOid = (teamRoomSummary.FilterByTeam ? teamRoomSummary.TeamOid : null),
					aggregationType = ViewData["aggregationType"]
				})));

#line default
#line hidden
            WriteLiteral("\",\r\n\t\t\t\tcalcByCount : ");
            
            #line 291 "..\..\Views\TeamRoom\Show.cshtml"
					Write(json(ViewData["calcByCount"]));

#line default
#line hidden
            WriteLiteral("\r\n\t\t\t\t},\r\n\t\t\tavgThroughputViewData: {\r\n\t\t\t\tparams: ");
            
            #line 293 "..\..\Views\TeamRoom\Show.cshtml"
					Write(json(ViewData["avgThroughputParams"]));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\tlabel: ");
            
            #line 294 "..\..\Views\TeamRoom\Show.cshtml"
					 Write(json(ViewData["avgThroughputLabel"]));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\tbarLabel: \"");
            
            #line 295 "..\..\Views\TeamRoom\Show.cshtml"
					     Write(l("TeamRoom`SparkLine`AverageThroughputWeekOf"));

#line default
#line hidden
            WriteLiteral("\",\r\n\t\t\t\tbarUnit: ");
            
            #line 296 "..\..\Views\TeamRoom\Show.cshtml"
					   Write(json(ViewData["avgThroughputBarUnit"]));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\tmountElement: document.getElementById(\"averageThroughput\")\r\n\t\t\t}," +
"\r\n\t\t\tworkInProgressViewData: {\r\n\t\t\t\tid: ");
            
            #line 299 "..\..\Views\TeamRoom\Show.cshtml"
						Write(json(teamRoomSummary.OidToken));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\turl: ");
            
            #line 300 "..\..\Views\TeamRoom\Show.cshtml"
						Write(json(ViewData["workInProgressUrl"]));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\t\tlabel: \"");
            
            #line 301 "..\..\Views\TeamRoom\Show.cshtml"
					 Write(l("TeamRoom`SparkLine`WorkInProgress"));

#line default
#line hidden
            WriteLiteral("\",\r\n\t\t\t\tmountElement: document.getElementById(\"work-in-progress\")\r\n\t\t\t" +
"}\r\n\t\t}\r\n\t\tV1Next.entryPoints.TeamRoom.initialize(initialData);\r\n\t");
            WriteLiteral("\r\n");
            
            #line 306 "..\..\Views\TeamRoom\Show.cshtml"
}

#line default
#line hidden
        }
    }
}
