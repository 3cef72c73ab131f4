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
    using System.Web.UI;
    using System.Web.WebPages;
    using ElviRa.Web.Models;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/moveToMeWithAssetLookup.cshtml")]
    public class _Views_Shared_moveToMeWithAssetLookup_cshtml : ElviRa.Web.Views.RazorViewPage<ElviRa.Web.Models.MoveToAssetViewModel>
    {
        public _Views_Shared_moveToMeWithAssetLookup_cshtml()
        {
        }
        public override void Execute()
        {
            WriteLiteral("<form");

            WriteLiteral(" method=\"POST\"");

            WriteAttribute("action", Tuple.Create(" action=\"", 50), Tuple.Create("\"", 90)
#line 17 "..\..\Views\Shared\moveToMeWithAssetLookup.cshtml"
            , Tuple.Create(Tuple.Create("", 59), Tuple.Create<System.Object, System.Int32>(Url.Action(Model.ActionName), 59), false)
#line default
#line hidden
            );

            WriteLiteral(" class=\"move-to-asset\"");

            WriteLiteral(">\r\n\t<input");

            WriteLiteral(" type=\"hidden\"");

            WriteLiteral(" name=\"AssetListContext\"");

            WriteAttribute("value", Tuple.Create(" value=\"", 161), Tuple.Create("\"", 199)
#line 18 "..\..\Views\Shared\moveToMeWithAssetLookup.cshtml"
, Tuple.Create(Tuple.Create("", 169), Tuple.Create<System.Object, System.Int32>(Model.AssetListContextToken, 169), false)
#line default
#line hidden
            );

            WriteLiteral(">\r\n\t<input");

            WriteLiteral(" type=\"hidden\"");

            WriteLiteral(" name=\"AssetTypeToken\"");

            WriteAttribute("value", Tuple.Create(" value=\"", 246), Tuple.Create("\"", 277)
#line 19 "..\..\Views\Shared\moveToMeWithAssetLookup.cshtml"
, Tuple.Create(Tuple.Create("", 254), Tuple.Create<System.Object, System.Int32>(Model.AssetTypeToken, 254), false)
#line default
#line hidden
            );

            WriteLiteral(">\r\n\t<input");

            WriteLiteral(" type=\"hidden\"");

            WriteLiteral(" name=\"TargetAssetContext\"");

            WriteLiteral(">\r\n\t<input");

            WriteLiteral(" type=\"hidden\"");

            WriteLiteral(" name=\"TargetAssetListContext\"");

            WriteLiteral(">\r\n\r\n\t<div");

            WriteLiteral(" class=\"popup-header\"");

            WriteLiteral(">\r\n\t\t<div");

            WriteLiteral(" class=\"title\"");

            WriteLiteral(">\r\n\t\t\t<div");

            WriteLiteral(" class=\"picker\"");

            WriteLiteral(">\r\n\t\t\t\t<label>");

#line 23 "..\..\Views\Shared\moveToMeWithAssetLookup.cshtml"
                     Write(l(Model.PickerTitle));

#line default
#line hidden
            WriteLiteral("</label>:\r\n");

            WriteLiteral("\t\t\t\t");

#line 24 "..\..\Views\Shared\moveToMeWithAssetLookup.cshtml"
			Write(Html.Partial("_asset-lookup", new ViewDataDictionary{{"lookupType", Model.LookupOptions["lookupType"]}, {"lookupId", Model.LookupId}, {"inputId", Model.InputId}}));

#line default
#line hidden
            WriteLiteral("\r\n\t\t\t</div>\r\n\r\n\t\t</div>\r\n\t\t<div");

            WriteLiteral(" class=\"buttons\"");

            WriteLiteral(">\r\n\t\t\t<button");

            WriteLiteral(" type=\"submit\"");

            WriteLiteral(" class=\"confirm-btn\"");

            WriteLiteral(" disabled=\"disabled\"");

            WriteLiteral(">");

#line 27 "..\..\Views\Shared\moveToMeWithAssetLookup.cshtml"
                                                                   Write(l(Model.LinkActionResolveKey));

#line default
#line hidden
            WriteLiteral("</button>\r\n\t\t\t<button");

            WriteLiteral(" type=\"button\"");

            WriteLiteral(" class=\"cancel-btn cancel\"");

            WriteLiteral(">");

#line 28 "..\..\Views\Shared\moveToMeWithAssetLookup.cshtml"
                                                                                  Write(l("Link'Cancel"));

#line default
#line hidden
            WriteLiteral("</button>\r\n\t\t</div>\r\n\t</div>\r\n</form>\r\n\r\n<p>\r\n");

            WriteLiteral("\t");

#line 33 "..\..\Views\Shared\moveToMeWithAssetLookup.cshtml"
     Write(l(Model.Instructions));

#line default
#line hidden
            WriteLiteral("\r\n</p>\r\n\r\n");

#line 35 "..\..\Views\Shared\moveToMeWithAssetLookup.cshtml"
Write(RenderGadgetByProfilePath(Model.ItemsProfilePath));

#line default
#line hidden
            WriteLiteral("\r\n");

#line 36 "..\..\Views\Shared\moveToMeWithAssetLookup.cshtml"
 if (Model.NonEffectedItemsProfilePath != null)
{
    
#line 38 "..\..\Views\Shared\moveToMeWithAssetLookup.cshtml"
Write(RenderGadgetByProfilePath(Model.NonEffectedItemsProfilePath));

#line 38 "..\..\Views\Shared\moveToMeWithAssetLookup.cshtml"
                                                                 
}

#line default
#line hidden
            WriteLiteral("\r\n<script>\r\n\tV1.Uses(\"JALVERIA.AssetLookup\");\r\n\r\n\tvar lookup = $id(\"");
#line 41 "..\..\Views\Shared\moveToMeWithAssetLookup.cshtml"
         Write(Model.LookupId);

#line default
#line hidden
            WriteLiteral("\");\r\n\tvar eventDispatcher = JALVERIA.AssetLookup(lookup, ");
#line 42 "..\..\Views\Shared\moveToMeWithAssetLookup.cshtml"
                                                   Write(json(Model.LookupOptions));

#line default
#line hidden
            WriteLiteral(");\r\n\r\n\tvar selectionChanged = function(model, collection) {\r\n\t\tvar form = lookup.closest(\'form\');\r\n\t\tvar current = collection.pluck(\"_oid\");\r\n\t\tvar targetAssetContextField = $(\'input[name=\"TargetAssetContext\"]\', form);\r\n\t\tvar targetAssetListContextField = $(\'input[name=\"TargetAssetListContext\"]\', form);\r\n\t\tvar button = $(\'[type=\"submit\"]\', form);\r\n\r\n\t\ttargetAssetContextField.val(_.first(current));\r\n\t\ttargetAssetListContextField.val(current);\r\n\t\tbutton.prop(\'disabled\', current.length == 0);\r\n\t};\r\n\r\n\teventDispatcher.on(\'selection-changed\', selectionChanged);\r\n\r\n\tvar gadgetID = \"");
#line 52 "..\..\Views\Shared\moveToMeWithAssetLookup.cshtml"
            Write(Html.Raw(HttpUtility.JavaScriptStringEncode(Request["GadgetID"])));

#line default
#line hidden
            WriteLiteral("\";\r\n\r\n\t$(\"form.move-to-asset\").submit(function(e) {\r\n\t\tvar form = $(e.currentTarget);\r\n\r\n\t\t$.post(form.attr(\"action\"), form.serialize(), function() {\r\n\t\t\tform.trigger(\"dismiss_modal.v1\");\r\n\t\t\tif (gadgetID != \"\") {\r\n\t\t\t\tV1.Gadgets.Reset(gadgetID);\r\n\t\t\t\tV1.Gadgets.QueueRefresh(gadgetID);\r\n\t\t\t}\r\n\t\t});\r\n\r\n\t\te.preventDefault();\r\n\t});\r\n</script>\r\n\r\n");
#line 69 "..\..\Views\Shared\moveToMeWithAssetLookup.cshtml"
 Write(RenderScriptSite());

#line default
#line hidden
        }
    }
}
#pragma warning restore 1591
