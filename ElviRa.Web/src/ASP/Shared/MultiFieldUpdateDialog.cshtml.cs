#pragma warning disable 1591

namespace ASP
{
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
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/MultiFieldUpdateDialog.cshtml")]
    public class _Views_Shared_MultiFieldUpdateDialog_cshtml : ElviRa.Web.Views.RazorViewPage<ElviRa.Web.Models.MultiFieldUpdateViewModel>
    {
        public _Views_Shared_MultiFieldUpdateDialog_cshtml()
        {
        }
        public override void Execute()
        {
            WriteLiteral("<div");

            WriteLiteral(" id=\"multi-field-update-modal\"");

            WriteLiteral("></div>\r\n\r\n");

#line 17 "..\..\Views\Shared\MultiFieldUpdateDialog.cshtml"
Write(RenderGadgetByProfilePath(Model.ItemsProfilePath));

#line default
#line hidden
            WriteLiteral("\r\n");

#line 18 "..\..\Views\Shared\MultiFieldUpdateDialog.cshtml"
Write(RenderGadgetByProfilePath(Model.NonEffectedItemsProfilePath));

#line default
#line hidden
            WriteLiteral("\r\n\r\n\r\n<script>\r\n\tvar initialData = {\r\n\t\tmountElement: document.getElementById(\'multi-field-update-modal\'),\r\n\t\tattributes: ");
#line 22 "..\..\Views\Shared\MultiFieldUpdateDialog.cshtml"
                Write(json(Model.Attributes));

#line default
#line hidden
            WriteLiteral(",\r\n\t\tselectedAssets: ");
#line 23 "..\..\Views\Shared\MultiFieldUpdateDialog.cshtml"
                Write(json(Model.SelectedAssets));

#line default
#line hidden
            WriteLiteral(",\r\n\t\turls: {\r\n\t\t\tpickerOptionsUrl: ");
#line 25 "..\..\Views\Shared\MultiFieldUpdateDialog.cshtml"
                        Write(json(Model.PickerOptionsUrl));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\ttagSearchApiUrl: ");
#line 26 "..\..\Views\Shared\MultiFieldUpdateDialog.cshtml"
                       Write(json(Model.TagSearchApiUrl));

#line default
#line hidden
            WriteLiteral(",\r\n\t\t\tupdateFieldsUrl: ");
#line 27 "..\..\Views\Shared\MultiFieldUpdateDialog.cshtml"
                        Write(json(Model.UpdateFieldsUrl));

#line default
#line hidden
            WriteLiteral("}\r\n\t};\r\n\tV1Next.entryPoints.MultiFieldUpdate.render(initialData);\r\n\t$(\'#modal-dia" +
"log\').on(\'dialogclose\', function (event) {\r\n\t\tV1Next.entryPoints.MultiFieldUpda" +
"te.unmountMultiFieldUpdate(initialData.mountElement);\r\n\t});\r\n</script>\r\n\r\n");
#line 33 "..\..\Views\Shared\MultiFieldUpdateDialog.cshtml"
 Write(RenderScriptSite());

#line default
#line hidden
            WriteLiteral("\r\n");
        }
    }
}
#pragma warning restore 1591
