namespace ASP
{
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using RazorGenerator.Mvc;

    #line 1 "..\..\Views\PlanningRoom\hover.cshtml"
    using System
    
    #line default
    #line hidden
    ;
    
    #line 2 "..\..\Views\PlanningRoom\hover.cshtml"
    using System.Collections.Generic
    
    #line default
    #line hidden
    ;
    
    #line 3 "..\..\Views\PlanningRoom\hover.cshtml"
    using System.Linq
    
    #line default
    #line hidden
    ;
    
    #line 4 "..\..\Views\PlanningRoom\hover.cshtml"
    using System.Web
    
    #line default
    #line hidden
    ;
    
    #line 5 "..\..\Views\PlanningRoom\hover.cshtml"
    using System.Web.Mvc
    
    #line default
    #line hidden
    ;
    
    #line 6 "..\..\Views\PlanningRoom\hover.cshtml"
    using System.Web.Mvc.Ajax
    
    #line default
    #line hidden
    ;
    
    #line 7 "..\..\Views\PlanningRoom\hover.cshtml"
    using System.Web.Mvc.Ajax
    
    #line default
    #line hidden
    ;
    
    #line 8 "..\..\Views\PlanningRoom\hover.cshtml"
    using System.Web.Mvc.Html
    
    #line default
    #line hidden
    ;
    
    #line 9 "..\..\Views\PlanningRoom\hover.cshtml"
    using System.Web.Mvc.Html
    
    #line default
    #line hidden
    ;
    
    #line 10 "..\..\Views\PlanningRoom\hover.cshtml"
    using System.Web.Mvc.Html
    
    #line default
    #line hidden
    ;
    
    #line 11 "..\..\Views\PlanningRoom\hover.cshtml"
    using System.Web.Mvc.Html
    
    #line default
    #line hidden
    ;
    
    #line 12 "..\..\Views\PlanningRoom\hover.cshtml"
    
    #line default
    #line hidden
    
    #line 13 "..\..\Views\PlanningRoom\hover.cshtml"
    using System.Web.Routing
    
    #line default
    #line hidden
    ;
    
    #line 14 "..\..\Views\PlanningRoom\hover.cshtml"
    using System.Web.Security
    
    #line default
    #line hidden
    ;
    
    #line 15 "..\..\Views\PlanningRoom\hover.cshtml"
    using System.Web.UI
    
    #line default
    #line hidden
    ;
    
    #line 16 "..\..\Views\PlanningRoom\hover.cshtml"
    using ElviRa.Utility.Extensions
    
    #line default
    #line hidden
    ;
    
    #line 17 "..\..\Views\PlanningRoom\hover.cshtml"
    using ElviRa.Web
    
    #line default
    #line hidden
    ;
    
    #line 18 "..\..\Views\PlanningRoom\hover.cshtml"
    using ElviRa.Web.Models.Hovers
    
    #line default
    #line hidden
    ;
    
    #line 19 "..\..\Views\PlanningRoom\hover.cshtml"
    using ElviRa.Web.Util
    
    #line default
    #line hidden
    ;
    
    #line 20 "..\..\Views\PlanningRoom\hover.cshtml"
    using ElviRa.Web.Views
    
    #line default
    #line hidden
    ;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/PlanningRoom/hover.cshtml")]
    public class _Views_PlanningRoom_hover_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
public override void Execute()
{

WriteLiteral("\r\n");

#line 4 "..\..\Views\PlanningRoom\hover.cshtml"
    
    PlanningRoomHoverViewModel model = (PlanningRoomHoverViewModel)ViewData["assetHover"];

#line default
#line hidden
WriteLiteral("\r\n\r\n<div");

WriteLiteral(" class=\"hover\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"titlebar\"");

WriteLiteral(">\r\n\t    <div");

WriteLiteral(" class=\"icon-title-avatar\"");

WriteLiteral(">\r\n");

WriteLiteral("\t        ");

            
            #line 8 "..\..\Views\PlanningRoom\hover.cshtml"
             Write(Html.Partial("_mascot", new ViewDataDictionary { { "field", model.Mascot } }));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t    </div>\r\n");

WriteLiteral("       ");

            
            #line 10 "..\..\Views\PlanningRoom\hover.cshtml"
      Write(Html.Partial("_roomlink", new ViewDataDictionary { { "field", model.Title } }));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t</div>\r\n\t<div");

WriteLiteral(" class=\"content\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

            
            #line 13 "..\..\Views\PlanningRoom\hover.cshtml"
    Write(Html.Partial("_asset-link", new ViewDataDictionary { { "field", model.Project } }));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

            
            #line 14 "..\..\Views\PlanningRoom\hover.cshtml"
  if (!model.Schedule.Text.IsNullOrWhiteSpace())
  {

            
            #line default
            #line hidden
            
            #line 15 "..\..\Views\PlanningRoom\hover.cshtml"
Write(Html.Partial("_asset-link", new ViewDataDictionary { { "field", model.Schedule } }));

            
            #line default
            #line hidden
            
            #line 16 "..\..\Views\PlanningRoom\hover.cshtml"
  }

            
            #line default
            #line hidden
WriteLiteral("\t\t");

            
            #line 17 "..\..\Views\PlanningRoom\hover.cshtml"
  if (!model.Program.Text.IsNullOrWhiteSpace())
  {

            
            #line default
            #line hidden
            
            #line 18 "..\..\Views\PlanningRoom\hover.cshtml"
Write(Html.Partial("_asset-link", new ViewDataDictionary { { "field", model.Program } }));

            
            #line default
            #line hidden
            
            #line 19 "..\..\Views\PlanningRoom\hover.cshtml"
  }

            
            #line default
            #line hidden
WriteLiteral("\t\t");

            
            #line 20 "..\..\Views\PlanningRoom\hover.cshtml"
  if (!model.StrategicTheme.Text.IsNullOrWhiteSpace())
  {

            
            #line default
            #line hidden
            
            #line 21 "..\..\Views\PlanningRoom\hover.cshtml"
Write(Html.Partial("_asset-link", new ViewDataDictionary { { "field", model.StrategicTheme } }));

            
            #line default
            #line hidden
            
            #line 22 "..\..\Views\PlanningRoom\hover.cshtml"
  }

            
            #line default
            #line hidden
WriteLiteral("\t\t");

            
            #line 23 "..\..\Views\PlanningRoom\hover.cshtml"
  if (!model.Description.Value.IsNullOrWhiteSpace())
  {

            
            #line default
            #line hidden
            
            #line 24 "..\..\Views\PlanningRoom\hover.cshtml"
    Write(Html.Partial("_rich-text", new ViewDataDictionary
	{
		{ "field", model.Description },
		{ "rtlabel", "long-text-label" },
		{ "descript", "description-content" }
	}));

            
            #line default
            #line hidden
            
            #line 29 "..\..\Views\PlanningRoom\hover.cshtml"
  }

            
            #line default
            #line hidden
WriteLiteral("\t</div>\r\n</div>\r\n");

        }
    }
}
#pragma warning restore 1591
