#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.IO;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    using StructureMap;
    using ElviRa.Localization;
    using ElviRa.Web;
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.Details;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/TaskBoard/new-card.cshtml")]
    public class _Views_TaskBoard_new_card_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_TaskBoard_new_card_cshtml()
        {
        }
        public override void Execute()
        {
string rowid = (string)ViewData[ "rowid" ];

string colid = (string)ViewData[ "colid" ];

string teamid = (string)ViewData[ "teamid" ];

string gadgetId = (string)ViewData[ "gadgetId" ];

String btnId = unique();

String textboxId = unique();

string addnewcardurl = (string)ViewData[ "addnewcardurl" ];

WriteLiteral("\r\n\r\n<div");

WriteAttribute("id", Tuple.Create(" id=\"", 297), Tuple.Create("\"", 309)
            
            #line 13 "..\..\Views\TaskBoard\new-card.cshtml"
, Tuple.Create(Tuple.Create("", 302), Tuple.Create<System.Object, System.Int32>(btnId
            
            #line default
            #line hidden
, 302), false)
);

WriteLiteral(" class=\"task-card new-card\"");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" class=\"identity-right\"");

WriteLiteral(">\r\n\t\t\t<span");

WriteLiteral(" class=\"task-card-actions-container menu-item\"");

WriteLiteral(">\r\n\t\t\t\t<a");

WriteLiteral(" class=\"task-card-actions close\"");

WriteLiteral("\r\n\t\t\t\t\tonclick=\"V1Next.Gadgets.Boards.RemoveNewCard(event, this)\"");

WriteLiteral(">\r\n\t\t\t\t\t<span");

WriteLiteral(" class=\"close\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t\t");

            
            #line 19 "..\..\Views\TaskBoard\new-card.cshtml"
   Write(Html.Partial("_icon", new IconModel("close","")));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t\t</span>\r\n\t\t\t\t</a>\r\n\t\t\t</span>\r\n\t\t</div>\r\n\r\n\t\t<div");

WriteLiteral(" class=\"title\"");

WriteLiteral(">\r\n\t\t\t<input");

WriteAttribute("id", Tuple.Create(" id=\"", 700), Tuple.Create("\"", 717)
            
            #line 25 "..\..\Views\TaskBoard\new-card.cshtml"
, Tuple.Create(Tuple.Create("", 705), Tuple.Create<System.Object, System.Int32>(textboxId
            
            #line default
            #line hidden
, 705), false)
);

WriteLiteral("\r\n\t\t\t       data-gadgetid=\"");

            
            #line 26 "..\..\Views\TaskBoard\new-card.cshtml"
                 Write(gadgetId);

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral("\r\n\t\t\t       data-url=\"");

            
            #line 27 "..\..\Views\TaskBoard\new-card.cshtml"
                Write(addnewcardurl);

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral("\r\n\t\t\t       data-colid=\"");

            
            #line 28 "..\..\Views\TaskBoard\new-card.cshtml"
                Write(colid);

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral("\r\n\t\t\t       data-rowid=\"");

            
            #line 29 "..\..\Views\TaskBoard\new-card.cshtml"
                Write(rowid);

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral("\r\n\t\t\t       data-teamid=\"");

            
            #line 30 "..\..\Views\TaskBoard\new-card.cshtml"
                Write(teamid);

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral("\r\n\t\t\t       type=\"text\"");

WriteAttribute("placeholder", Tuple.Create("\r\n\t\t\t       placeholder=", 910), Tuple.Create("", 964)
            
            #line 31 "..\..\Views\TaskBoard\new-card.cshtml"
, Tuple.Create(Tuple.Create("", 934), Tuple.Create<System.Object, System.Int32>(l("AttributeDefinition'Name")
            
            #line default
            #line hidden
, 934), false));

WriteAttribute("onkeydown", Tuple.Create("\r\n\t\t\t       onkeydown=\"", 964), Tuple.Create("\"", 1045)
            
            #line 32 "..\..\Views\TaskBoard\new-card.cshtml"
, Tuple.Create(Tuple.Create("", 987), Tuple.Create("V1Next.Gadgets.Boards.NewCardKeyDown(event,", 987), true)
, Tuple.Create(Tuple.Create(" ", 1030), Tuple.Create("this,", 1031), true)
, Tuple.Create(Tuple.Create(" ", 1036), Tuple.Create<System.Object, System.Int32>(btnId
            
            #line default
            #line hidden
, 1037), false)
, Tuple.Create(Tuple.Create("", 1044), Tuple.Create(")", 1044), true)
);

WriteLiteral("/>\r\n\t\t</div>\r\n\t\t<div");

WriteLiteral(" class=\"asset-chooser\"");

WriteLiteral(">\r\n\t\t\t<button");

WriteLiteral(" type=\"button\"");

WriteLiteral(" class=\"create-btn\"");

WriteAttribute("onclick", Tuple.Create(" onclick=\"", 1134), Tuple.Create("\"", 1222)
            
            #line 36 "..\..\Views\TaskBoard\new-card.cshtml"
, Tuple.Create(Tuple.Create("", 1144), Tuple.Create("V1Next.Gadgets.Boards.AddCardButtonClick(event,", 1144), true)
, Tuple.Create(Tuple.Create(" ", 1191), Tuple.Create<System.Object, System.Int32>(btnId
            
            #line default
            #line hidden
, 1192), false)
, Tuple.Create(Tuple.Create("", 1199), Tuple.Create(",", 1199), true)
, Tuple.Create(Tuple.Create(" ", 1200), Tuple.Create<System.Object, System.Int32>(textboxId
            
            #line default
            #line hidden
, 1201), false)
, Tuple.Create(Tuple.Create("", 1213), Tuple.Create(",", 1213), true)
, Tuple.Create(Tuple.Create(" ", 1214), Tuple.Create("'Task')", 1215), true)
);

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 37 "..\..\Views\TaskBoard\new-card.cshtml"
           Write(l("Link'Add Task"));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t</button>\r\n\t\t</div>\r\n\t\t<div");

WriteLiteral(" class=\"bottom-content\"");

WriteLiteral(">\r\n\t\t</div>\r\n\t</div>\r\n</div>");

        }
    }
}
#pragma warning restore 1591
