#pragma warning disable 1591

namespace ASP {
    #line hidden
    using System;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    
    #line 1 "C:\PlatformManager\Calvovik-main\Main_\_PlatformFiles\ElviRa.Web\Views\Field\_fieldrowitem.cshtml"
    using ElviRa.Web.Models.Visibility;
    
    #line default
    #line hidden
    using ElviRa.Web.Extensions;
    using ElviRa.Web.Helpers;
    using ElviRa.Web.Models;
    
    
    #line 10 "C:\PlatformManager\Calvovik-main\Main_\_PlatformFiles\ElviRa.Web\Views\Field\_fieldrowitem.cshtml"
    
    #line default
    #line hidden
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Field/_fieldrowitem.cshtml")]
    public class _Views_Field__fieldrowitem_cshtml : ElviRa.Web.Views.RazorViewPage<object> {
        public _Views_Field__fieldrowitem_cshtml() {
        }
        public override void Execute() {
            
            #line 3 "C:\PlatformManager\Calvovik-main\Main_\_PlatformFiles\ElviRa.Web\Views\Field\_fieldrowitem.cshtml"
 
    var item = (AttributeConfigurationViewModel)ViewData["field"];
    bool canSetRequiredness = (bool)ViewData["canSetRequiredness"];
    bool canSetVisibility = (bool)ViewData["canSetVisibility"];
    bool canSetImportantness = (bool)ViewData["canSetImportantness"];
    bool canShowListValues = (bool)ViewData["canShowListValues"];

    
    #line default
    #line hidden
WriteLiteral("\r\n<td");

WriteLiteral(" class=\"title-column\"");

WriteLiteral(">\r\n");

WriteLiteral("\t");

            
            #line 13 "C:\PlatformManager\Calvovik-main\Main_\_PlatformFiles\ElviRa.Web\Views\Field\_fieldrowitem.cshtml"
Write(l(item.Name));

            
            #line default
            #line hidden
WriteLiteral("<blockquote>");

            
            #line 13 "C:\PlatformManager\Calvovik-main\Main_\_PlatformFiles\ElviRa.Web\Views\Field\_fieldrowitem.cshtml"
                                                      Write(item.LocalizeDescription ? localizeOrNothing(item.Description) : item.Description);

            
            #line default
            #line hidden
WriteLiteral("</blockquote>\r\n</td>\r\n\r\n<td>");

            
            #line 16 "C:\PlatformManager\Calvovik-main\Main_\_PlatformFiles\ElviRa.Web\Views\Field\_fieldrowitem.cshtml"
          Write(l(item.Type));

            
            #line default
            #line hidden
WriteLiteral("\r\n");

            
            #line 17 "C:\PlatformManager\Calvovik-main\Main_\_PlatformFiles\ElviRa.Web\Views\Field\_fieldrowitem.cshtml"
 if (canShowListValues && item.HasListValues) {

            
            #line default
            #line hidden
WriteLiteral("\t<test>\t\t\t\t\t\t\t\t\t\r\n\t\t<br>\r\n\t\t<a");

WriteLiteral(" class=\"show-list-values\"");

WriteLiteral(" href=\"javascript:void(0)\"");

WriteLiteral(">\r\n\t\t\t<img");

WriteLiteral(" src=\"images/filterplus.gif\"");

WriteLiteral(">");

            
            #line 20 "C:\PlatformManager\Calvovik-main\Main_\_PlatformFiles\ElviRa.Web\Views\Field\_fieldrowitem.cshtml"
                                      Write(l("Heading'Fields'ShowListValues"));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t</a>\r\n\t\t<a");

WriteLiteral(" class=\"hide-list-values hidden\"");

WriteLiteral(" href=\"javascript:void(0)\"");

WriteLiteral(">\r\n\t\t\t<img");

WriteLiteral(" src=\"images/filterminus.gif\"");

WriteLiteral(">");

            
            #line 22 "C:\PlatformManager\Calvovik-main\Main_\_PlatformFiles\ElviRa.Web\Views\Field\_fieldrowitem.cshtml"
                                       Write(l("Heading'Fields'HideListValues"));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t</a>\r\n\r\n\t</test>\r\n");

            
            #line 26 "C:\PlatformManager\Calvovik-main\Main_\_PlatformFiles\ElviRa.Web\Views\Field\_fieldrowitem.cshtml"
}

            
            #line default
            #line hidden
WriteLiteral("</td>\r\n");

            
            #line 28 "C:\PlatformManager\Calvovik-main\Main_\_PlatformFiles\ElviRa.Web\Views\Field\_fieldrowitem.cshtml"
 if (canSetRequiredness) {

            
            #line default
            #line hidden
WriteLiteral("<td>\r\n\t<input");

WriteLiteral(" type=\"checkbox\"");

WriteLiteral(" value=\"true\"");

WriteLiteral(" data-attribute=\"");

            
            #line 30 "C:\PlatformManager\Calvovik-main\Main_\_PlatformFiles\ElviRa.Web\Views\Field\_fieldrowitem.cshtml"
                                                                                                                                  Write(item.Token);

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral(" class=\"required\"");

WriteAttribute("checked", Tuple.Create(" checked=\"", 1030), Tuple.Create("\"", 1076)
, Tuple.Create(Tuple.Create("", 1040), Tuple.Create<System.Object, System.Int32>(item.Required ? "checked" : null
, 1040), false)
);

WriteAttribute("disabled", Tuple.Create(" disabled=\"", 1077), Tuple.Create("\"", 1132)
, Tuple.Create(Tuple.Create("", 1088), Tuple.Create<System.Object, System.Int32>(item.DisableRequired ? "disabled" : null
, 1088), false)
);

WriteLiteral(">\r\n</td>\r\n");

            
            #line 32 "C:\PlatformManager\Calvovik-main\Main_\_PlatformFiles\ElviRa.Web\Views\Field\_fieldrowitem.cshtml"
}

            
            #line default
            #line hidden
            
            #line 34 "C:\PlatformManager\Calvovik-main\Main_\_PlatformFiles\ElviRa.Web\Views\Field\_fieldrowitem.cshtml"
 if (canSetVisibility) {

            
            #line default
            #line hidden
WriteLiteral("<td");

WriteLiteral(" class=\"project-config-display\"");

WriteLiteral(">\r\n\t<input");

WriteLiteral(" type=\"checkbox\"");

WriteLiteral(" value=\"true\"");

WriteLiteral(" data-attribute=\"");

            
            #line 36 "C:\PlatformManager\Calvovik-main\Main_\_PlatformFiles\ElviRa.Web\Views\Field\_fieldrowitem.cshtml"
                                                                                                                                  Write(item.Token);

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral(" class=\"display\"");

WriteAttribute("checked", Tuple.Create(" checked=\"", 1294), Tuple.Create("\"", 1339)
, Tuple.Create(Tuple.Create("", 1304), Tuple.Create<System.Object, System.Int32>(item.Display ? "checked" : null
, 1304), false)
);

WriteAttribute("disabled", Tuple.Create(" disabled=\"", 1340), Tuple.Create("\"", 1394)
, Tuple.Create(Tuple.Create("", 1351), Tuple.Create<System.Object, System.Int32>(item.DisableDisplay ? "disabled" : null
, 1351), false)
);

WriteLiteral(">\r\n</td>\r\n");

            
            #line 38 "C:\PlatformManager\Calvovik-main\Main_\_PlatformFiles\ElviRa.Web\Views\Field\_fieldrowitem.cshtml"
}

            
            #line default
            #line hidden
            
            #line 40 "C:\PlatformManager\Calvovik-main\Main_\_PlatformFiles\ElviRa.Web\Views\Field\_fieldrowitem.cshtml"
 if (canSetImportantness) {

            
            #line default
            #line hidden
WriteLiteral("<td");

WriteLiteral(" class=\"project-config-importantness\"");

WriteLiteral(">\r\n\t<input");

WriteLiteral(" type=\"checkbox\"");

WriteLiteral(" value=\"true\"");

WriteLiteral(" data-attribute=\"");

            
            #line 42 "C:\PlatformManager\Calvovik-main\Main_\_PlatformFiles\ElviRa.Web\Views\Field\_fieldrowitem.cshtml"
                                                                                                                                       Write(item.Token);

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral(" class=\"importantness\"");

WriteAttribute("checked", Tuple.Create(" checked=\"", 1570), Tuple.Create("\"", 1621)
, Tuple.Create(Tuple.Create("", 1580), Tuple.Create<System.Object, System.Int32>(item.Importantness ? "checked" : null
, 1580), false)
);

WriteAttribute("disabled", Tuple.Create(" disabled=\"", 1622), Tuple.Create("\"", 1682)
, Tuple.Create(Tuple.Create("", 1633), Tuple.Create<System.Object, System.Int32>(item.DisableImportantness ? "disabled" : null
, 1633), false)
);

WriteLiteral(">\r\n</td>\r\n");

            
            #line 44 "C:\PlatformManager\Calvovik-main\Main_\_PlatformFiles\ElviRa.Web\Views\Field\_fieldrowitem.cshtml"
}

            
            #line default
            #line hidden
        }
    }
}

#pragma warning restore 1591
