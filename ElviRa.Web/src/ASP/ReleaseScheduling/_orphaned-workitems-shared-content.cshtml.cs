#pragma warning disable 1591

namespace ASP
{
    #line hidden
    using System;
    using System.Diagnostics.CodeAnalysis;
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
    using StructureMap.Pipeline;
    using ElviRa.Model;
    using static ElviRa.Services;
    using ElviRa.Web;
    using ElviRa.Web.Models.ReleasePlanning;
    using ElviRa.Web.Models.Tags;
    
    #line 1 "..\..\Views\ReleaseScheduling\_orphaned-workitems-shared-content.cshtml"
    
    
    #line default
    #line hidden
    #line 2 "..\..\Views\ReleaseScheduling\_orphaned-workitems-shared-content.cshtml"
    
    #line default
    #line hidden
    using System.Security.Claims;
    using System.Web.Http;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/ReleaseScheduling/_orphaned-workitems-shared-content.cshtml")]
    public class _Views_ReleaseScheduling__orphaned_workitems_shared_content_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_ReleaseScheduling__orphaned_workitems_shared_content_cshtml()
        {
        }
        public override void Execute()
        {
            
            #line 4 "..\..\Views\ReleaseScheduling\_orphaned-workitems-shared-content.cshtml"
 
    var formattedHeaderMessage = (string)ViewData["formattedHeaderMessage"];
    var orphanTagLine = (string)ViewData["orphanTagLine"];
    var orphansProfilePath = (string)ViewData["orphansProfilePath"];
    var transferredProfilePath = (string)ViewData["transferredProfilePath"];
    var scopeName = (string)ViewData["scopeName"];
    var teamName = (string)ViewData["teamName"];
    var itemsTransferred = (bool)ViewData["itemsTransferred"];
    var showCheckBoxes = (bool)ViewData["showCheckBoxes"];

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n<div");

WriteLiteral(" class=\"orphans\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"orphan-header-messages\"");

WriteLiteral(">\r\n\t\t<p>");

            
            #line 17 "..\..\Views\ReleaseScheduling\_orphaned-workitems-shared-content.cshtml"
Write(Html.Raw(formattedHeaderMessage));

            
            #line default
            #line hidden
WriteLiteral("</p>\r\n\t\t<p>");

            
            #line 18 "..\..\Views\ReleaseScheduling\_orphaned-workitems-shared-content.cshtml"
Write(orphanTagLine);

            
            #line default
            #line hidden
WriteLiteral("</p>\r\n\t</div>\r\n\t<div");

WriteLiteral(" class=\"orphan-grid-and-question\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

            
            #line 20 "..\..\Views\ReleaseScheduling\_orphaned-workitems-shared-content.cshtml"
   Write(RenderGadgetByProfilePath(orphansProfilePath));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t<div");

WriteLiteral(" class=\"choice-wrapper\"");

WriteLiteral(">\r\n\t\t\t<div");

WriteLiteral(" class=\"orphan-choice-question\"");

WriteLiteral(">");

            
            #line 22 "..\..\Views\ReleaseScheduling\_orphaned-workitems-shared-content.cshtml"
                                       Write(l("ReleaseScheduling'Orphan'Action'Question"));

            
            #line default
            #line hidden
WriteLiteral("</div>\r\n");

            
            #line 23 "..\..\Views\ReleaseScheduling\_orphaned-workitems-shared-content.cshtml"
             if (showCheckBoxes) {
            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t<label><input");

WriteLiteral(" class=\'unite-choice\'");

WriteLiteral(" id=\"cb-unite-by-scope\"");

WriteLiteral(" type=\"checkbox\"");

WriteLiteral(" checked=\"true\"");

WriteLiteral("/>");

            
            #line 24 "..\..\Views\ReleaseScheduling\_orphaned-workitems-shared-content.cshtml"
                                                                                                                                                                                                                       Write(l("ReleaseScheduling'Orphan'Both'Unite'By'Scope"));

            
            #line default
            #line hidden
WriteLiteral(" (");

            
            #line 24 "..\..\Views\ReleaseScheduling\_orphaned-workitems-shared-content.cshtml"
                                                                                                                                                                                                                                                       Write(scopeName);

            
            #line default
            #line hidden
WriteLiteral(")?</label>\r\n");

            
            #line 25 "..\..\Views\ReleaseScheduling\_orphaned-workitems-shared-content.cshtml"
                    
            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t<label><input");

WriteLiteral(" class=\'unite-choice\'");

WriteLiteral(" id=\"cb-unite-by-team\"");

WriteLiteral(" type=\"checkbox\"");

WriteLiteral(" checked=\"true\"");

WriteLiteral("/>");

            
            #line 26 "..\..\Views\ReleaseScheduling\_orphaned-workitems-shared-content.cshtml"
                                                                                                                                                                                                                     Write(l("ReleaseScheduling'Orphan'Both'Unite'By'Team"));

            
            #line default
            #line hidden
WriteLiteral(" (");

            
            #line 26 "..\..\Views\ReleaseScheduling\_orphaned-workitems-shared-content.cshtml"
                                                                                                                                                                                                                                                    Write(teamName);

            
            #line default
            #line hidden
WriteLiteral(")</label>\r\n");

            
            #line 27 "..\..\Views\ReleaseScheduling\_orphaned-workitems-shared-content.cshtml"
            }
            
            #line default
            #line hidden
WriteLiteral("\t\t</div>\r\n\t\t<div");

WriteLiteral(" class=\"action-container\"");

WriteLiteral(">\r\n\t\t\t<button");

WriteLiteral(" type=\"button\"");

WriteLiteral(" class=\"unite confirm-btn\"");

WriteLiteral(">");

            
            #line 29 "..\..\Views\ReleaseScheduling\_orphaned-workitems-shared-content.cshtml"
                                                         Write(l("ReleaseScheduling'OrphanedWorkitems'Confirm"));

            
            #line default
            #line hidden
WriteLiteral("</button>\r\n\t\t\t<button");

WriteLiteral(" type=\"button\"");

WriteLiteral(" class=\"cancel cancel-btn\"");

WriteLiteral(">");

            
            #line 30 "..\..\Views\ReleaseScheduling\_orphaned-workitems-shared-content.cshtml"
                                                        Write(l("ReleaseScheduling'OrphanedWorkitems'Cancel"));

            
            #line default
            #line hidden
WriteLiteral("</button>\r\n\t\t</div>\r\n\t</div>\r\n</div>\r\n\r\n");

            
            #line 34 "..\..\Views\ReleaseScheduling\_orphaned-workitems-shared-content.cshtml"
 if (itemsTransferred) {
            
            #line default
            #line hidden
WriteLiteral("\t<div");

WriteLiteral(" class=\"transferred collapsed\"");

WriteLiteral(">\r\n\t\t<div");

WriteLiteral(" class=\"show-transferred\"");

WriteLiteral(">");

            
            #line 36 "..\..\Views\ReleaseScheduling\_orphaned-workitems-shared-content.cshtml"
                                            Write(l("ReleaseScheduling'OrphanedWorkitems'ShowTransferred"));

            
            #line default
            #line hidden
WriteLiteral(" &#x2BC6;</div>\r\n");

WriteLiteral("\t\t");

            
            #line 37 "..\..\Views\ReleaseScheduling\_orphaned-workitems-shared-content.cshtml"
   Write(RenderGadgetByProfilePath(transferredProfilePath));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t</div>\r\n");

            
            #line 39 "..\..\Views\ReleaseScheduling\_orphaned-workitems-shared-content.cshtml"
}
            
            #line default
            #line hidden
        }
    }
}

#pragma warning restore 1591
