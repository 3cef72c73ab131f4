#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.UI;
    using System.Web.WebPages;
    using ElviRa.Web.Models;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/moveToMeWithDropDown.cshtml")]
    public class _Views_Shared_moveToMeWithDropDown_cshtml : ElviRa.Web.Views.RazorViewPage<ElviRa.Web.Models.MoveToAssetViewModel>
    {
        public _Views_Shared_moveToMeWithDropDown_cshtml()
        {
        }
        public override void Execute()
        {
#line 17 "..\..\Views\Shared\moveToMeWithDropDown.cshtml"
  
	string title = Model.OverridePickerTitle != null ? Model.OverridePickerTitle : Model.PickerTitle;

#line default
#line hidden
            WriteLiteral("\r\n\r\n<form");

            WriteLiteral(" method=\"POST\"");

            WriteAttribute("action", Tuple.Create(" action=\"", 161), Tuple.Create("\"", 201)
#line 20 "..\..\Views\Shared\moveToMeWithDropDown.cshtml"
      , Tuple.Create(Tuple.Create("", 170), Tuple.Create<System.Object, System.Int32>(Url.Action(Model.ActionName), 170), false)
#line default
#line hidden
            );

            WriteLiteral(" class=\"move-to-asset\"");

            WriteLiteral(">\r\n\t<input");

            WriteLiteral(" type=\"hidden\"");

            WriteLiteral(" name=\"AssetListContext\"");

            WriteAttribute("value", Tuple.Create(" value=\"", 272), Tuple.Create("\"", 310)
#line 21 "..\..\Views\Shared\moveToMeWithDropDown.cshtml"
, Tuple.Create(Tuple.Create("", 280), Tuple.Create<System.Object, System.Int32>(Model.AssetListContextToken, 280), false)
#line default
#line hidden
            );

            WriteLiteral(">\r\n\t<input");

            WriteLiteral(" type=\"hidden\"");

            WriteLiteral(" name=\"AssetTypeToken\"");

            WriteAttribute("value", Tuple.Create(" value=\"", 357), Tuple.Create("\"", 388)
#line 22 "..\..\Views\Shared\moveToMeWithDropDown.cshtml"
, Tuple.Create(Tuple.Create("", 365), Tuple.Create<System.Object, System.Int32>(Model.AssetTypeToken, 365), false)
#line default
#line hidden
            );

            WriteLiteral(">\r\n\r\n\t<div");

            WriteLiteral(" class=\"popup-header\"");

            WriteLiteral(">\r\n\t\t<div");

            WriteLiteral(" class=\"title\"");

            WriteLiteral(">\r\n\t\t\t<label");

            WriteLiteral(" for=\"assetContext\"");

            WriteLiteral(">");

#line 25 "..\..\Views\Shared\moveToMeWithDropDown.cshtml"
                               Write(l(title));

#line default
#line hidden
            WriteLiteral("</label>:\r\n\t\t\t<select");

            WriteLiteral(" name=\"assetContext\"");

            WriteLiteral(" id=\"assetContext\"");

            WriteLiteral(">\r\n");

#line 27 "..\..\Views\Shared\moveToMeWithDropDown.cshtml"
 foreach(var target in Model.PickerChoices){

#line default
#line hidden
            WriteLiteral("\t\t\t\t\t<option");

            WriteAttribute("value", Tuple.Create(" value=\"", 623), Tuple.Create("\"", 649)
#line 28 "..\..\Views\Shared\moveToMeWithDropDown.cshtml"
   , Tuple.Create(Tuple.Create("", 631), Tuple.Create<System.Object, System.Int32>(target.OidToken, 631), false)
#line default
#line hidden
            );

            WriteLiteral(">\r\n");

            WriteLiteral("\t\t\t\t\t\t");

#line 29 "..\..\Views\Shared\moveToMeWithDropDown.cshtml"
          Write(Html.Raw(string.Concat(Enumerable.Repeat("&nbsp;", target.Indent * 2))));

#line 29 "..\..\Views\Shared\moveToMeWithDropDown.cshtml"
                                                                                    Write(l(target.Name));

#line default
#line hidden
            WriteLiteral("\r\n\t\t\t\t\t</option>\r\n");

#line 31 "..\..\Views\Shared\moveToMeWithDropDown.cshtml"
}

#line default
#line hidden
            WriteLiteral("\t\t\t</select>\r\n\t\t</div>\r\n\t\t<div");

            WriteLiteral(" class=\"buttons\"");

            WriteLiteral(">\r\n\t\t\t<button");

            WriteLiteral(" type=\"submit\"");

            WriteLiteral(" class=\"confirm-btn\"");

            WriteLiteral(">");

#line 34 "..\..\Views\Shared\moveToMeWithDropDown.cshtml"
                                                            Write(l(Model.LinkActionResolveKey));

#line default
#line hidden
            WriteLiteral("</button>\r\n\t\t\t<button");

            WriteLiteral(" type=\"button\"");

            WriteLiteral(" class=\"cancel-btn cancel\"");

            WriteLiteral(">");

#line 35 "..\..\Views\Shared\moveToMeWithDropDown.cshtml"
                                                                                  Write(l("Link'Cancel"));

#line default
#line hidden
            WriteLiteral("</button>\r\n\t\t</div>\r\n\t</div>\r\n</form>\r\n\r\n<p>\r\n");

            WriteLiteral("\t");

#line 40 "..\..\Views\Shared\moveToMeWithDropDown.cshtml"
     Write(l(Model.Instructions));

#line default
#line hidden
            WriteLiteral("\r\n</p>\r\n\r\n");

#line 42 "..\..\Views\Shared\moveToMeWithDropDown.cshtml"
Write(RenderGadgetByProfilePath(Model.ItemsProfilePath));

#line default
#line hidden
            WriteLiteral("\r\n");

#line 43 "..\..\Views\Shared\moveToMeWithDropDown.cshtml"
 if (Model.NonEffectedItemsProfilePath != null)
{
    
#line 45 "..\..\Views\Shared\moveToMeWithDropDown.cshtml"
Write(RenderGadgetByProfilePath(Model.NonEffectedItemsProfilePath));

#line 45 "..\..\Views\Shared\moveToMeWithDropDown.cshtml"
                                                                 
}

#line default
#line hidden
            WriteLiteral("\r\n");

#line 47 "..\..\Views\Shared\moveToMeWithDropDown.cshtml"
Write(RenderScriptSite());

#line default
#line hidden
            WriteLiteral("\r\n\r\n<script>\r\n\tvar gadgetID = \"");
#line 50 "..\..\Views\Shared\moveToMeWithDropDown.cshtml"
            Write(Html.Raw(HttpUtility.JavaScriptStringEncode(Request["GadgetID"])));

#line default
#line hidden
            WriteLiteral("\";\r\n\r\n\t$(\"form.move-to-asset\").submit(function(e) {\r\n\t\tvar form = $(e.currentTarget);\r\n\r\n\t\t$.post(form.attr(\"action\"), form.serialize(), function() {\r\n\t\t\tform.trigger(\"dismiss_modal.v1\");\r\n\t\t\tif (gadgetID != \"\") {\r\n\t\t\t\tV1.Gadgets.Reset(gadgetID);\r\n\t\t\t\tV1.Gadgets.QueueRefresh(gadgetID);\r\n\t\t\t}\r\n\t\t});\r\n\r\n\t\te.preventDefault();\r\n\t});\r\n</script>");
        }
    }
}
#pragma warning restore 1591
