namespace ASP
{
    using System;
    using System.Collections.Generic;
    using System.Web.Mvc;
    using System.Web.Mvc.Html;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_editable-asset-info.cshtml")]
    public class _Views_Shared__editable_asset_info_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_Shared__editable_asset_info_cshtml()
        {
        }
        public override void Execute()
        {
            
            
            #line 3 "..\..\Views\Shared\_editable-asset-info.cshtml"
  
    string undeleteFormId = unique();

            
            #line default
            #line hidden
            
            #line 7 "..\..\Views\Shared\_editable-asset-info.cshtml"
    
    ElviRa.Web.Models.Details.SummaryViewModel assetSummary = (ElviRa.Web.Models.Details.SummaryViewModel)ViewData["assetSummary"];
    ElviRa.Web.Models.LocalizationModel localizations = (ElviRa.Web.Models.LocalizationModel)ViewData["localizations"];
    Dictionary<String, String> urls = (Dictionary<String, String>)ViewData["urls"];
    Dictionary<String, String> showMyselfLookupConfig = (Dictionary<String, String>)ViewData["showMyselfLookupConfig"];
    Dictionary<String, String> svgAssetIcons = (Dictionary<String, String>)ViewData["svgAssetIcons"];
    string compId = Guid.NewGuid().ToString();
    bool toShowUnResolvedImportantFieldsAlert = ViewData["showUnResolvedImportantFieldsAlert"] != null
                                                && (bool)ViewData["showUnResolvedImportantFieldsAlert"];


            
            #line default
            #line hidden
            WriteLiteral("\r\n");
            
            #line 17 "..\..\Views\Shared\_editable-asset-info.cshtml"
    if (toShowUnResolvedImportantFieldsAlert)
    {
    
            
            #line default
            #line hidden
            WriteLiteral("\t<div");
            
            #line 19 "..\..\Views\Shared\_editable-asset-info.cshtml"
          WriteLiteral(" class=\"unresolved-alert hidden border border-solid border-tangerine-700 text-tangerine-700 p-2 mt-1 mb-1 flex items-center\"");
            
            #line default
            #line hidden
            
            #line 19 "..\..\Views\Shared\_editable-asset-info.cshtml"
                                                                                                                                                    WriteLiteral(">\r\n");
            WriteLiteral("\t\t");
            
            #line 20 "..\..\Views\Shared\_editable-asset-info.cshtml"
   Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("issue", "issue")));
            
            #line default
            #line hidden
            WriteLiteral("\r\n\t\t<span");
            
            #line 21 "..\..\Views\Shared\_editable-asset-info.cshtml"
         WriteLiteral(" class=\"ml-2 text-tangerine-300 message\"");
            
            #line default
            #line hidden
            WriteLiteral(">");
            
            #line 21 "..\..\Views\Shared\_editable-asset-info.cshtml"
                                                                   Write(l("RequiredAtClose'UnresolvedFields'Assettype'" + assetSummary.Oid.AssetType + "'"));
            
            #line default
            #line hidden
            WriteLiteral("</span>\r\n\t</div>\r\n");
            
            #line 23 "..\..\Views\Shared\_editable-asset-info.cshtml"
    }
    
            
            #line default
            #line hidden
            WriteLiteral("<div");
            
            #line 24 "..\..\Views\Shared\_editable-asset-info.cshtml"
     WriteLiteral(" class=\"asset-info\"");
            
            #line default
            #line hidden
            WriteLiteral(" data-href=\"");
            
            #line 24 "..\..\Views\Shared\_editable-asset-info.cshtml"
                                                          Write(Url.Action("Refresh", new { assetOidToken = assetSummary.OidToken }));
            
            #line default
            #line hidden
            WriteLiteral("\"");
            WriteLiteral(">\r\n\t<div");
            
            #line 25 "..\..\Views\Shared\_editable-asset-info.cshtml"
     WriteLiteral(" class=\"type-actions\"");
            
            #line default
            #line hidden
            WriteLiteral(">\r\n");
            
            #line 26 "..\..\Views\Shared\_editable-asset-info.cshtml"
    
    if (assetSummary.IsUndeletable)
    {

            
            #line default
            #line hidden
            WriteLiteral("\t\t\t<span");
            WriteAttribute("id", Tuple.Create(" id=\"", 1182), Tuple.Create("\"", 1200)
            
            #line 28 "..\..\Views\Shared\_editable-asset-info.cshtml"
, Tuple.Create(Tuple.Create("", 1187), Tuple.Create<System.Object, System.Int32>(undeleteFormId
            
            #line default
            #line hidden
            , 1187), false)
);
            WriteLiteral(" class=\"undelete-form\"");
            WriteLiteral("\r\n\t\t\t\t  data-action=\"");
            
            #line 29 "..\..\Views\Shared\_editable-asset-info.cshtml"
                           Write(Url.Action("Undelete", new { assetOidToken = assetSummary.OidToken }));
            
            #line default
            #line hidden
            WriteLiteral("\"");
            WriteLiteral(" data-method=\"post\"");
            WriteLiteral(">\r\n\t\t\t\t<button");
            WriteLiteral(" type=\"submit\"");
            WriteLiteral(" class=\"confirm-btn\"");
            WriteLiteral(">");
            
            #line 30 "..\..\Views\Shared\_editable-asset-info.cshtml"
                                               Write(l("Link'Undelete"));
            
            #line default
            #line hidden
            WriteLiteral("</button>\r\n\t\t\t</span>\r\n");
            
            #line 32 "..\..\Views\Shared\_editable-asset-info.cshtml"
    }

            
            #line default
            #line hidden
            WriteLiteral("\t</div>\r\n\t<div");
            WriteAttribute("id", Tuple.Create(" id=\"", 1432), Tuple.Create("\"", 1456)
            
            #line 33 "..\..\Views\Shared\_editable-asset-info.cshtml"
, Tuple.Create(Tuple.Create("", 1437), Tuple.Create<System.Object, System.Int32>(compId
            
            #line default
            #line hidden
            , 1437), false)
);
            WriteLiteral(" class=\"asset-info\"");
            WriteLiteral("></div>\r\n\t<script>\r\n\t\tV1Next.entryPoints.EditableAssetSummary({\r\n\t\t\t\t\'assetSummary" +
            "\': ");
            
            #line 36 "..\..\Views\Shared\_editable-asset-info.cshtml"
                                   Write(camelcasejson(assetSummary));
            
            #line default
            #line hidden
            WriteLiteral(",\r\n\t\t\t\t\'localizations\': ");
            
            #line 37 "..\..\Views\Shared\_editable-asset-info.cshtml"
                                           Write(attributablejson(localizations));
            
            #line default
            #line hidden
            WriteLiteral(",\r\n\t\t\t\t\'urls\': ");
            
            #line 38 "..\..\Views\Shared\_editable-asset-info.cshtml"
                             Write(attributablejson(urls));
            
            #line default
            #line hidden
            WriteLiteral(",\r\n\t\t\t\t\'showMyselfLookupConfig\': ");
            
            #line 39 "..\..\Views\Shared\_editable-asset-info.cshtml"
                                         Write(attributablejson(showMyselfLookupConfig));
            
            #line default
            #line hidden
            WriteLiteral(",\r\n\t\t\t\t\'svgAssetIcons\': ");
            
            #line 40 "..\..\Views\Shared\_editable-asset-info.cshtml"
                                    Write(attributablejson(svgAssetIcons));
            
            #line default
            #line hidden
            WriteLiteral(",\r\n\t\t\t\t\'assetType\': ");
            
            #line 41 "..\..\Views\Shared\_editable-asset-info.cshtml"
                                  Write(attributablejson(assetSummary.AssetName.ToLowerInvariant()));
            
            #line default
            #line hidden
            WriteLiteral(",\r\n\t\t\t},\r\n\t\t\tdocument.getElementById(\'");
            
            #line 43 "..\..\Views\Shared\_editable-asset-info.cshtml"
                              Write(compId);
            
            #line default
            #line hidden
            WriteLiteral("\'));\r\n\t</script>\r\n</div>\r\n\r\n");
            
            #line 46 "..\..\Views\Shared\_editable-asset-info.cshtml"
   ScriptSite.Uses("V1.Gadgets.BlockingIssue"); 
            
            #line default
            #line hidden
            
            #line 46 "..\..\Views\Shared\_editable-asset-info.cshtml"
                                           ; 
    ScriptSite.RegisterIsolatedScript(@"
		V1.Gadgets.BlockingIssue.ModalizeLinks($("".asset-summary""));
	"); 
            
            #line default
            #line hidden
            WriteLiteral("\r\n\r\n");
            
            #line 50 "..\..\Views\Shared\_editable-asset-info.cshtml"
   ScriptSite.RegisterOneTimeScript("V1Next.entryPoints.AssetSummary.View", "V1Next.entryPoints.AssetSummary.View.Initialize()"); 
            
            #line default
            #line hidden
            
            #line 50 "..\..\Views\Shared\_editable-asset-info.cshtml"
                                                                                                                          ; 
    ScriptSite.RegisterIsolatedScript(string.Format(@"
		V1Next.entryPoints.AssetSummary.View.wireUndeleteForm($id({0}));
	", json(undeleteFormId))); 
            
            #line default
            #line hidden
        }
    }
}
#pragma warning restore 1591
