#pragma warning disable 1591

namespace ASP
{
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.WebPages;
    using ElviRa.Utility.Extensions;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/TeamRoom/hover.cshtml")]
    public class _Views_TeamRoom_hover_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_TeamRoom_hover_cshtml()
        {
        }

        public override void Execute()
        {
            WriteLiteral("\r\n");

            
            #line 3 "..\..\Views\TeamRoom\hover.cshtml"
  
	ElviRa.Web.Models.Hovers.TeamRoomHoverViewModel model = (ElviRa.Web.Models.Hovers.TeamRoomHoverViewModel)ViewData["assetHover"];

            
            #line default
            #line hidden
            WriteLiteral("\r\n\r\n<div");

            WriteLiteral(" class=\"hover\"");

            WriteLiteral(">\r\n\t");

            WriteLiteral("<div");

            WriteLiteral(" class=\"titlebar\"");

            WriteLiteral(">\r\n\t    ");

            WriteLiteral("<div");

            WriteLiteral(" class=\"icon-title-avatar\"");

            WriteLiteral(">\r\n");

            WriteLiteral("\t        ");

            
            #line 9 "..\..\Views\TeamRoom\hover.cshtml"
      Write(Html.Partial("_mascot", new ViewDataDictionary { { "field", model.Mascot } }));

            
            #line default
            #line hidden
            WriteLiteral("\r\n\t    ");

            WriteLiteral("</div>\r\n");

            WriteLiteral("        ");

            
            #line 11 "..\..\Views\TeamRoom\hover.cshtml"
   Write(Html.Partial("_roomlink", new ViewDataDictionary { { "field", model.Title } }));

            
            #line default
            #line hidden
            WriteLiteral("\r\n\t");

            WriteLiteral("</div>\r\n\t");

            WriteLiteral("<div");

            WriteLiteral(" class=\"content\"");

            WriteLiteral(">\r\n");

            WriteLiteral("\t\t");

            
            #line 14 "..\..\Views\TeamRoom\hover.cshtml"
   Write(Html.Partial("_asset-link", new ViewDataDictionary { { "field", model.Project } }));

            
            #line default
            #line hidden
            WriteLiteral("\r\n");

            
            #line 15 "..\..\Views\TeamRoom\hover.cshtml"
     if (!model.Program.Text.IsNullOrWhiteSpace()) {
		
            
            #line 16 "..\..\Views\TeamRoom\hover.cshtml"
       Write(Html.Partial("_asset-link", new ViewDataDictionary { { "field", model.Program } }));

            
            #line 17 "..\..\Views\TeamRoom\hover.cshtml"
		} else {
            
            #line 18 "..\..\Views\TeamRoom\hover.cshtml"
       Write(Html.Partial("_text", new ViewDataDictionary { { "field", new ElviRa.Web.Models.UI.TextFieldViewModel { 
			   Value = l("TeamRoomLabel'All"), Label = model.Program.Label, IsVisible = model.Program.IsVisible } } }));

            
            #line 19 "..\..\Views\TeamRoom\hover.cshtml"
		}
            
            #line default
            #line hidden
            WriteLiteral("\t\t");

            
            #line 20 "..\..\Views\TeamRoom\hover.cshtml"
   Write(Html.Partial("_asset-link", new ViewDataDictionary { { "field", model.Schedule } }));

            
            #line default
            #line hidden
            WriteLiteral("\r\n");

            
            #line 21 "..\..\Views\TeamRoom\hover.cshtml"
     if (!model.Team.Text.IsNullOrWhiteSpace()) {
		
            
            #line 22 "..\..\Views\TeamRoom\hover.cshtml"
       Write(Html.Partial("_asset-link", new ViewDataDictionary { { "field", model.Team } }));

            
            #line 23 "..\..\Views\TeamRoom\hover.cshtml"
		} else {
            
            #line 24 "..\..\Views\TeamRoom\hover.cshtml"
       Write(Html.Partial("_text", new ViewDataDictionary { { "field", new ElviRa.Web.Models.UI.TextFieldViewModel { 
			   Value = (model.FilterByTeam ? l("TeamRoomLabel'None") : l("TeamRoomLabel'All")), Label = model.Team.Label, IsVisible = model.Team.IsVisible } } }));

            
            #line 25 "..\..\Views\TeamRoom\hover.cshtml"
		}
            
            #line default
            #line hidden
            WriteLiteral("\t\t");

            
            #line 26 "..\..\Views\TeamRoom\hover.cshtml"
     if (!model.Description.Value.IsNullOrWhiteSpace()) {
		
            
            #line 27 "..\..\Views\TeamRoom\hover.cshtml"
       Write(Html.Partial("_rich-text", new ViewDataDictionary { { "field", model.Description }, { "rtlabel", "long-text-label" }, { "descript", "description-content" } }));

            
            #line 28 "..\..\Views\TeamRoom\hover.cshtml"
		} else {
            
            #line default
            #line hidden
            WriteLiteral("\t\t\t");

            WriteLiteral("<div");

            WriteLiteral(" class=\"text\"");

            WriteLiteral(">\r\n\t\t\t\t");

            WriteLiteral("<label>");

            
            #line 29 "..\..\Views\TeamRoom\hover.cshtml"
                                  Write(model.Description.Label);

            
            #line default
            #line hidden
            WriteLiteral(":</label>\r\n\t\t\t");

            WriteLiteral("</div>\r\n");

            
            #line 30 "..\..\Views\TeamRoom\hover.cshtml"
		}
            
            #line default
            #line hidden
            WriteLiteral("\t");

            WriteLiteral("</div>\r\n");

            WriteLiteral("</div>\r\n");

        }
    }
}
#pragma warning restore 1591
