#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.Linq;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    using ElviRa.Web;
    
    #line 2 "..\..\Views\EpicStatus\hover.cshtml"
    using ElviRa.Web.Models.Hovers; 
    
    #line 7 "..\..\Views\EpicStatus\hover.cshtml"
    using ElviRa.Web.Models; 
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/EpicStatus/hover.cshtml")]
    public class _Views_EpicStatus_hover_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {

        #line hidden

        public _Views_EpicStatus_hover_cshtml() {
        }

        public override void Execute() {
WriteLiteral("\r\n");

WriteLiteral("\r\n");

            
            #line 9 "..\..\Views\EpicStatus\hover.cshtml"
   EpicStatusHoverViewModel hover = (EpicStatusHoverViewModel)ViewData["assetHover"]; 

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n<div");

WriteLiteral(" class=\"hover\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"content\"");

WriteLiteral(">\r\n\t\t<assetlink");

WriteLiteral(" field=\"assetHover.Title\"");

WriteLiteral(" />\r\n");

WriteLiteral("\t\t");

            
            #line 14 "..\..\Views\EpicStatus\hover.cshtml"
   Write(@Html.Partial("_text", new ViewDataDictionary{ {"field", hover.Title}, {"extraclasses", "bold-font"}, {"hideLabel", true}})); 

            
            #line default
            #line hidden
WriteLiteral("\r\n");

WriteLiteral("\t\t");

            
            #line 15 "..\..\Views\EpicStatus\hover.cshtml"
   Write(@Html.Partial("_text", new ViewDataDictionary{ {"field", hover.RollupState}})); 

            
            #line default
            #line hidden
WriteLiteral("\r\n");

            
            #line 16 "..\..\Views\EpicStatus\hover.cshtml"
		 if (hover.Workspaces.Count > 0) {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t<div");

WriteLiteral(" class=\"text\"");

WriteLiteral(">\r\n\t\t\t\t<label>");

            
            #line 18 "..\..\Views\EpicStatus\hover.cshtml"
            Write(l("Plural'Workspace"));

            
            #line default
            #line hidden
WriteLiteral(":</label>\r\n");

            
            #line 19 "..\..\Views\EpicStatus\hover.cshtml"
                   if (hover.Workspaces.Count < 3) {
			            foreach (var w in hover.Workspaces) {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t<div>");

            
            #line 21 "..\..\Views\EpicStatus\hover.cshtml"
                 Write(w);

            
            #line default
            #line hidden
WriteLiteral("</div>\r\n");

            
            #line 22 "..\..\Views\EpicStatus\hover.cshtml"
					}
				} else {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t<div");

WriteLiteral(" class=\"value\"");

WriteLiteral(">Defined in ");

            
            #line 24 "..\..\Views\EpicStatus\hover.cshtml"
          Write(hover.Workspaces.Count);

            
            #line default
            #line hidden
WriteLiteral(" ");

            
            #line 24 "..\..\Views\EpicStatus\hover.cshtml"
                                    Write(l("Scope"));

            
            #line default
            #line hidden
WriteLiteral(" ");

            
            #line 24 "..\..\Views\EpicStatus\hover.cshtml"
                                                   Write(l("Plural'Workspace"));

            
            #line default
            #line hidden
WriteLiteral("</div>\r\n");

            
            #line 25 "..\..\Views\EpicStatus\hover.cshtml"
				}

            
            #line default
            #line hidden
WriteLiteral("\t\t\t</div>\r\n");

            
            #line 27 "..\..\Views\EpicStatus\hover.cshtml"
		}

            
            #line default
            #line hidden
WriteLiteral("\t\t");

            
            #line 28 "..\..\Views\EpicStatus\hover.cshtml"
   Write(@Html.Partial("_rich-text", new ViewDataDictionary{ {"field", hover.Description},
		{"rtlabel", "long-text-label"}, {"descript", "description-content"}})); 

            
            #line default
            #line hidden
WriteLiteral("\r\n\t</div>\r\n</div>");

        }
    }
}
#pragma warning restore 1591
