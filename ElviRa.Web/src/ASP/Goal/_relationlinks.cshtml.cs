#pragma warning disable 1591

namespace ASP
{
    #line hidden
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Goal/_relationlinks.cshtml")]
    public class _Views_Goal__relationlinks_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Goal__relationlinks_cshtml()
        {
        }
        public override void Execute()
        {
WriteLiteral("\r\n");

#line 3 "..\..\Views\Goal\_relationlinks.cshtml"
  
    var relationsViewModel = (ElviRa.Web.Models.Details.GoalRelationsViewModel)ViewData["relations"];
    var goalStyle = relationsViewModel.GoalStyle;

#line default
#line hidden
WriteLiteral("\r\n\r\n<ul>\r\n");

WriteLiteral("\t");

#line 8 "..\..\Views\Goal\_relationlinks.cshtml"
Write(Html.Partial("_relationLink", new ViewDataDictionary {{"viewmodel", relationsViewModel.TargetInProject}}));

#line default
#line hidden
WriteLiteral("\r\n");

#line 9 "..\..\Views\Goal\_relationlinks.cshtml"
if (goalStyle == ElviRa.Web.Util.GoalStyle.Legacy) { 

#line default
#line hidden
#line 10 "..\..\Views\Goal\_relationlinks.cshtml"
Write(Html.Partial("_relationLink", new ViewDataDictionary {{"viewmodel", relationsViewModel.Workitems}}));

#line default
#line hidden
#line 11 "..\..\Views\Goal\_relationlinks.cshtml"
 } else { 

#line default
#line hidden
#line 12 "..\..\Views\Goal\_relationlinks.cshtml"
Write(Html.Partial("_relationLink", new ViewDataDictionary {{"viewmodel", relationsViewModel.WorkitemsEpicsAndPrimaryWorkitems}}));

#line default
#line hidden
#line 13 "..\..\Views\Goal\_relationlinks.cshtml"
}

#line default
#line hidden
WriteLiteral("\t");

#line 14 "..\..\Views\Goal\_relationlinks.cshtml"
Write(Html.Partial("_relationLink", new ViewDataDictionary {{"viewmodel", relationsViewModel.Links}}));

#line default
#line hidden
WriteLiteral("\r\n");

WriteLiteral("\t");

#line 15 "..\..\Views\Goal\_relationlinks.cshtml"
Write(Html.Partial("_relationLink", new ViewDataDictionary {{"viewmodel", relationsViewModel.Attachments}}));

#line default
#line hidden
WriteLiteral("\r\n</ul>\r\n\r\n");

        }
    }
}
#pragma warning restore 1591
