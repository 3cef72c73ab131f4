namespace ASP
{
    using System.Web.Mvc.Html;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Published/Index.cshtml")]
    public class _Views_Published_Index_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_Published_Index_cshtml()
        {
        }
        public override void Execute()
        {

WriteLiteral("\r\n");


Layout = "~/Views/Shared/published.cshtml";

WriteLiteral("\r\n\r\n");


            
            #line 6 "..\..\Views\Published\Index.cshtml"
  Page.Title = Model.DetailModel.Description;

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n<br/>\r\n<div>\r\n\t<h1>");


            
            #line 10 "..\..\Views\Published\Index.cshtml"
   Write(Model.DetailModel.Description);

            
            #line default
            #line hidden
WriteLiteral(" <span>");


            
            #line 10 "..\..\Views\Published\Index.cshtml"
                                     Write(Model.DetailModel.PublishDate);

            
            #line default
            #line hidden
WriteLiteral("</span></h1>\r\n\t<div");

WriteLiteral(" class=\"timeline-panel\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

            
            #line 12 "..\..\Views\Published\Index.cshtml"
   Write(Html.Partial("_timelineAndGraph", new System.Web.Mvc.ViewDataDictionary { {"dataLink", Url.Action("Data", new { id = Model.ID })}, {"templateName", Model.ViewTemplate}, {"canEdit", false}, {"localizations", Model.Localizations}}));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t</div>\r\n</div>");

        }
    }
}
