namespace ASP
{
    using System;
    using System.IO;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    using ElviRa;
    using ElviRa.Web;
    using ElviRa.Web.Models;
#line 2 "../../Views/AdminPublished/deleteDialog.cshtml"
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/AdminPublished/deleteDialog.cshtml")]
    public class _Views_AdminPublished_deleteDialog_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_AdminPublished_deleteDialog_cshtml()
        {
        }
        public override void Execute()
        {
            
            #line 4 "../../Views/AdminPublished/deleteDialog.cshtml"
   DeletePublishedViewModel model = (DeletePublishedViewModel)ViewData["model"]; 

#line default
#line hidden

WriteLiteral("\r\n\r\n\r\n<form");

WriteLiteral(" method=\"POST\"");

WriteAttribute("action", Tuple.Create(" action=\"", 89), Tuple.Create("\"", 121)
            
            #line 7 "../../Views/AdminPublished/deleteDialog.cshtml"
, Tuple.Create(Tuple.Create("", 98), Tuple.Create<System.Object, System.Int32>(Url.Action("delete")
            
            #line default
            #line hidden
, 98), false)
);

WriteLiteral(" class=\"modal-asset-action delete\"");

WriteLiteral(">\r\n\t<input");

WriteLiteral(" type=\"hidden\"");

WriteLiteral(" name=\"AssetListContext\"");

WriteAttribute("value", Tuple.Create(" value=\"", 204), Tuple.Create("\"", 242)
            
            #line 8 "../../Views/AdminPublished/deleteDialog.cshtml"
, Tuple.Create(Tuple.Create("", 212), Tuple.Create<System.Object, System.Int32>(Model.AssetListContextToken
            
            #line default
            #line hidden
, 212), false)
);

WriteLiteral(">\r\n\t\r\n\t<div");

WriteLiteral(" class=\"popup-header\"");

WriteLiteral(">\r\n\t\t<h1>");

            
            #line 10 "../../Views/AdminPublished/deleteDialog.cshtml"
       Write(l("Title'Delete Items"));

#line default
#line hidden

WriteLiteral("</h1>\r\n\t\t<div");

WriteLiteral(" class=\"buttons\"");

WriteLiteral(">\r\n\t\t\t<button");

WriteLiteral(" type=\"submit\"");

WriteLiteral(" class=\"confirm-btn\"");

WriteLiteral(">");

            
            #line 12 "../../Views/AdminPublished/deleteDialog.cshtml"
                                    Write(l("Link'Delete"));

#line default
#line hidden

WriteLiteral("</button>\r\n\t\t\t<button");

WriteLiteral(" type=\"button\"");

WriteLiteral(" class=\"cancel cancel-btn\"");

WriteLiteral(">");

            
            #line 13 "../../Views/AdminPublished/deleteDialog.cshtml"
                                                   Write(l("Link'Cancel"));

#line default
#line hidden

WriteLiteral("</button>\r\n\t\t</div>\r\n\t</div>\r\n</form>\r\n\r\n<p>\r\n");

WriteLiteral("\t");

            
            #line 17 "../../Views/AdminPublished/deleteDialog.cshtml"
Write(l(Model.Instructions));

#line default
#line hidden

WriteLiteral("\r\n</p>\r\n\r\n");

Write(RenderGadgetByProfilePath(Model.ItemsProfilePath));

WriteLiteral("\r\n\r\n");

Write(RenderScriptSite());

WriteLiteral("\r\n\r\n<script>\r\n\tvar gadgetID = \"");

WriteLiteral(HttpUtility.JavaScriptStringEncode(Request["GadgetID"]));

WriteLiteral("\";\r\n\r\n\t$(\"form.modal-asset-action\").submit(function (e) {\r\n\t\tvar form = $(e.c" +
"urrentTarget);\r\n\t\t$.post(form.attr(\"action\"), form.serialize(), function() {\r\n" +
"\t\t\tform.trigger(\"dismiss_modal.v1\");\r\n\t\t\tif (gadgetID != \"\") {\r\n\t\t\t\tV1.Gadg" +
"ets.Reset(gadgetID);\r\n\t\t\t\tV1.Gadgets.QueueRefresh(gadgetID);\r\n\t\t\t}\r\n\t\t});\r\n\r\n" +
"\t\te.preventDefault();\r\n\t});\r\n</script>\r\n\r\n");

        }
    }
}
#pragma warning restore 1591
