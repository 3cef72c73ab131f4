namespace ASP
{
    using System;
    using System.IO;
    using System.Web;
    using System.IdentityModel.Tokens;
    using System.Security.Claims;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/DeliveryStream/InvocationDetails.cshtml")]
    public class _Views_DeliveryStream_InvocationDetails_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_DeliveryStream_InvocationDetails_cshtml()
        {
        }
        public override void Execute()
        {
            ((System.Web.Mvc.ViewDataDictionary)(ViewData))["LayoutName"] = "lite";
            ElviRa.Web.Models.DeliveryStream.DeliveryStreamActionContent deliveryStreamActionContent;


            deliveryStreamActionContent = (ElviRa.Web.Models.DeliveryStream.DeliveryStreamActionContent)((System.Web.Mvc.ViewDataDictionary)(ViewData))["deliveryStreamActionContent"];

WriteLiteral("\r\n\r\n<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.1//EN\" \"http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd\">\r\n" +
"<html>\r\n" +
"<head>\r\n" +
"\t<link href=\"https://fonts.googleapis.com/css?family=Cabin:400,400i,500,500i,600,600i,700" +
",700i&display=swap\" rel=\"stylesheet\">\r\n" +
"\t<link rel=\"stylesheet\"");

WriteAttribute("href", Tuple.Create(" href=", 461), Tuple.Create("", 495)
, Tuple.Create(Tuple.Create("", 467), Tuple.Create<System.Object, System.Int32>(((System.Web.Mvc.ViewDataDictionary)(ViewData))["bootstrapCssUrl"]
, 467), false)
);

WriteLiteral(" />\r\n" +
"\t<link rel=\"stylesheet\"");

WriteAttribute("href", Tuple.Create(" href=", 523), Tuple.Create("", 557)
, Tuple.Create(Tuple.Create("", 529), Tuple.Create<System.Object, System.Int32>(((System.Web.Mvc.ViewDataDictionary)(ViewData))["highlightCssUrl"]
, 529), false)
);

WriteLiteral(" />\r\n" +
"\t<link rel=\"stylesheet\"");

WriteAttribute("href", Tuple.Create(" href=", 585), Tuple.Create("", 627)
, Tuple.Create(Tuple.Create("", 591), Tuple.Create<System.Object, System.Int32>(((System.Web.Mvc.ViewDataDictionary)(ViewData))["invocationDetailsCssUrl"]
, 591), false)
);

WriteLiteral(" />\r\n\r\n");

            
            #line 6 "..\..\Views\DeliveryStream\InvocationDetails.cshtml"
      
        foreach (string script in AllScriptFiles())
        {

            
            #line default
            #line hidden
WriteLiteral("\t\t<script type=\"text/javascript\"");

WriteAttribute("src", Tuple.Create(" src=\"", 711), Tuple.Create("\"", 721)
, Tuple.Create(Tuple.Create("", 717), Tuple.Create<System.Object, System.Int32>(script
, 717), false)
);

WriteLiteral("></script>\r\n");

            
            #line 9 "..\..\Views\DeliveryStream\InvocationDetails.cshtml"
        }
    

            
            #line default
            #line hidden
WriteLiteral("\r\n\t<script");

WriteAttribute("src", Tuple.Create(" src=", 748), Tuple.Create("", 778)
, Tuple.Create(Tuple.Create("", 753), Tuple.Create<System.Object, System.Int32>(((System.Web.Mvc.ViewDataDictionary)(ViewData))["bootstrapUrl"]
, 753), false)
);

WriteLiteral("></script>\r\n" +
"\t<script");

WriteAttribute("src", Tuple.Create(" src=", 798), Tuple.Create("", 828)
, Tuple.Create(Tuple.Create("", 803), Tuple.Create<System.Object, System.Int32>(((System.Web.Mvc.ViewDataDictionary)(ViewData))["highlightUrl"]
, 803), false)
);

WriteLiteral("></script>\r\n" +
"\t<script");

WriteAttribute("src", Tuple.Create(" src=", 848), Tuple.Create("", 885)
, Tuple.Create(Tuple.Create("", 853), Tuple.Create<System.Object, System.Int32>(((System.Web.Mvc.ViewDataDictionary)(ViewData))["angularHighlightUrl"]
, 853), false)
);

WriteLiteral("></script>\r\n" +
"\t<script");

WriteAttribute("src", Tuple.Create(" src=\"", 905), Tuple.Create("\"", 955)
, Tuple.Create(Tuple.Create("", 911), Tuple.Create<System.Object, System.Int32>(script("jslibs/moment-with-locales.min.js")
, 911), false)
);

WriteLiteral("></script>\r\n");

WriteLiteral("\t");

            
            #line 17 "..\..\Views\DeliveryStream\InvocationDetails.cshtml"
Write(FormatScriptWithTag("V1Next.Common.SvgBundle(#)", SvgBundlePath));

            
            #line default
            #line hidden
WriteLiteral("\r\n" +
"\t<script>\r\n" +
"\t\t$(document).ready(function () {\r\n" +
"\t\t\tV1Next.entryPoints.InvocationDetails.create(");

            
            #line 19 "..\..\Views\DeliveryStream\InvocationDetails.cshtml"
                                     Write(json(deliveryStreamActionContent));

            
            #line default
            #line hidden
WriteLiteral(");\r\n" +
"\t\t});\r\n" +
"\t</script>\r\n" +
"</head>\r\n" +
"<body>\r\n" +
"\t<div id=\"deliverystreaminvocationdetails\" class=\'deliverystream-invocation-details\'>\r\n" +
"\t\t<div ng-controller=\'InvocationDetailsController\' class=\'fill-screen\'>\r\n" +
"\t\t\t<div class=\"top-nav\">\r\n" +
"\t\t\t\t<div class=\"nav-title\">{{deliveryStreamHistory}}</div>\r\n" +
"\t\t\t\t<div class=\"action-list-container\">\r\n" +
"\t\t\t\t\t<select class=\"actions-list\" ng-model=\"actionSelected\" ng-change=\"getActionInv" +
"ocation()\">\r\n" +
"\t\t\t\t\t\t<option ng-repeat=\"action in actions\" value={{action}}>{{action.Attributes.Name.v" +
"alue}}</option>\r\n" +
"\t\t\t\t\t</select>\r\n" +
"\t\t\t\t</div>\r\n" +
"\t\t\t</div>\r\n" +
"\r\n" +
"\t\t\t<div class=\"full-screen-message\" ng-if=\"!actionSelected\">\r\n" +
"\t\t\t\t<div class=\"center-message\">\r\n" +
"\t\t\t\t\t<div class=\"svg-history history-icon\">\r\n" +
"\t\t\t\t\t\t<svg class=\"svg-icon history-icon\" aria-labelledby=\"title\">\r\n" +
"\t\t\t\t\t\t\t<use xmlns:xlink=\"http://www.w3.org/1999/xlink\" xlink:href=\"#history-icon\" _v1" +
"_icon=\"true\"></use>\r\n" +
"\t\t\t\t\t\t</svg>\r\n" +
"\t\t\t\t\t</div>\r\n" +
"\t\t\t\t\t{{deliveryStreamSelectAnActionMessage}}\r\n" +
"\t\t\t\t</div>\r\n" +
"\t\t\t</div>\r\n" +
"\t\t\t<div class=\"full-screen-message\" ng-if=\"actionSelected && externalActionInvocations.lengt" +
"h == 0\">\r\n" +
"\t\t\t\t<div class=\"center-message\">\r\n" +
"\t\t\t\t\t<div class=\"svg-history history-icon\">\r\n" +
"\t\t\t\t\t\t<svg class=\"svg-icon history-icon\" aria-labelledby=\"title\">\r\n" +
"\t\t\t\t\t\t\t<use xmlns:xlink=\"http://www.w3.org/1999/xlink\" xlink:href=\"#history-icon\" _v1" +
"_icon=\"true\"></use>\r\n" +
"\t\t\t\t\t\t</svg>\r\n" +
"\t\t\t\t\t</div>\r\n" +
"\t\t\t\t\t{{deliveryStreamNoHistoryAvailableMessage}}\r\n" +
"\t\t\t\t</div>\r\n" +
"\t\t\t</div>\r\n" +
"\t\t\t<div class=\"pane-container\" ng-if=\"externalActionInvocations.length > 0\">\r\n" +
"\t\t\t\t<div class=\"history-list-pane\">\r\n" +
"\t\t\t\t\t<div class=\"selected-decorator\"></div>\r\n" +
"\t\t\t\t\t<div id=\"actions\">\r\n" +
"\t\t\t\t\t\t<div class=\"history-header-row\">\r\n" +
"\t\t\t\t\t\t\t<div>Status</div>\r\n" +
"\t\t\t\t\t\t\t<div>Date/Time</div>\r\n" +
"\t\t\t\t\t\t\t<div>User</div>\r\n" +
"\t\t\t\t\t\t</div>\r\n" +
"\t\t\t\t\t\t<div class=\"history-row\"\r\n" +
"\t\t\t\t\t\t\tng-repeat=\'actionInvocation in externalActionInvocations\'\r\n" +
"\t\t\t\t\t\t\tng-class=\"{\'selected\':selectedEvent == actionInvocation}\"\r\n" +
"\t\t\t\t\t\t\tng-click=\"showDetails(actionInvocation)\">\r\n" +
"\t\t\t\t\t\t\t<div class=\"status\">\r\n" +
"\t\t\t\t\t\t\t\t<div class=\"success\" ng-if=\"actionInvocation.StatusCssClass == \'success\'\">\r\n" +
"\t\t\t\t\t\t\t\t\t<div class=\"svg-round success-icon\">\r\n" +
"\t\t\t\t\t\t\t\t\t\t<svg class=\"svg-icon check-icon\" aria-labelledby=\"title\">\r\n" +
"\t\t\t\t\t\t\t\t\t\t\t<use xmlns:xlink=\"http://www.w3.org/1999/xlink\" xlink:href=\"#check-icon\" _v" +
"1_icon=\"true\"></use>\r\n" +
"\t\t\t\t\t\t\t\t\t\t</svg>\r\n" +
"\t\t\t\t\t\t\t\t\t</div>\r\n" +
"\t\t\t\t\t\t\t\t\t<span>Successful</span>\r\n" +
"\t\t\t\t\t\t\t\t</div>\r\n" +
"\t\t\t\t\t\t\t\t<div class=\"failure\" ng-if=\"actionInvocation.StatusCssClass == \'failure\'\">\r\n" +
"\t\t\t\t\t\t\t\t\t<div class=\"svg-round failure-icon\">\r\n" +
"\t\t\t\t\t\t\t\t\t\t<svg class=\"svg-icon close-icon\" aria-labelledby=\"title\">\r\n" +
"\t\t\t\t\t\t\t\t\t\t\t<use xmlns:xlink=\"http://www.w3.org/1999/xlink\" xlink:href=\"#close\" _v1_i" +
"con=\"true\"></use>\r\n" +
"\t\t\t\t\t\t\t\t\t\t</svg>\r\n" +
"\t\t\t\t\t\t\t\t\t</div>\r\n" +
"\t\t\t\t\t\t\t\t\t<span>Failure</span>\r\n" +
"\t\t\t\t\t\t\t\t</div>\r\n" +
"\t\t\t\t\t\t\t</div>\r\n" +
"\t\t\t\t\t\t\t<div>{{actionInvocation.displayDate}}</div>\r\n" +
"\t\t\t\t\t\t\t<div>{{actionInvocation.CreatedBy}}</div>\r\n" +
"\t\t\t\t\t\t</div>\r\n" +
"\t\t\t\t\t\t<div class=\"history-more-row more-exist\" ng-click=\"getMoreInvocations()\" ng-if=\"m" +
"oreRecordsExist\">\r\n" +
"\t\t\t\t\t\t\t<div>Get More Event History</div>\r\n" +
"\t\t\t\t\t\t</div>\r\n" +
"\t\t\t\t\t\t<div class=\"history-more-row no-more\" ng-if=\"!moreRecordsExist\">\r\n" +
"\t\t\t\t\t\t\t<div>{{noMoreResultsMessage}}</div>\r\n" +
"\t\t\t\t\t\t</div>\r\n" +
"\t\t\t\t\t</div>\r\n" +
"\t\t\t\t</div>\r\n" +
"\t\t\t\t<div class=\"details-screen-message\" ng-if=\"!invocationSelected\">\r\n" +
"\t\t\t\t\t<div class=\"center-message\">\r\n" +
"\t\t\t\t\t\t{{deliveryStreamSelectAnInvocationMessage}}\r\n" +
"\t\t\t\t\t</div>\r\n" +
"\t\t\t\t</div>\r\n" +
"\t\t\t\t<div class=\"details-pane\" ng-if=\"invocationSelected\">\r\n" +
"\t\t\t\t\t<ul class=\"nav nav-tabs\" role=\"tablist\">\r\n" +
"\t\t\t\t\t\t<li role=\"presentation\" class=\"active\">\r\n" +
"\t\t\t\t\t\t\t<a href=\"#response\" aria-controls=\"home\" role=\"tab\" data-toggle=\"tab\">\r\n" +
"\t\t\t\t\t\t\t\t<b>Response <span class=\"badge {{selectedEvent.StatusCssClass}}\">{{response.Stat" +
"usCode}}</span></b>\r\n" +
"\t\t\t\t\t\t\t</a>\r\n" +
"\t\t\t\t\t\t</li>\r\n" +
"\t\t\t\t\t\t<li role=\"presentation\">\r\n" +
"\t\t\t\t\t\t\t<a href=\"#request\" aria-controls=\"profile\" role=\"tab\" data-toggle=\"tab\">\r\n" +
"\t\t\t\t\t\t\t\t<b>Request</b>\r\n" +
"\t\t\t\t\t\t\t</a>\r\n" +
"\t\t\t\t\t\t</li>\r\n" +
"\t\t\t\t\t</ul>\r\n" +
"\r\n" +
"\t\t\t\t\t<div class=\"tab-content\">\r\n" +
"\t\t\t\t\t\t<div role=\"tabpanel\" class=\"tab-pane active\" id=\"response\">\r\n" +
"\t\t\t\t\t\t\t<h3>Status</h3>\r\n" +
"\t\t\t\t\t\t\t<ul class=\'list-group\'>\r\n" +
"\t\t\t\t\t\t\t\t<li class=\'list-group-item list-group-item-info\'><b>Code: </b>{{response.Status" +
"Code}}</li>\r\n" +
"\r\n" +
"\t\t\t\t\t\t\t\t<li class=\'list-group-item list-group-item-info\'><b>Description: </b>{{response." +
"StatusDescription}}</li>\r\n" +
"\t\t\t\t\t\t\t</ul>\r\n" +
"\t\t\t\t\t\t\t<h3>Headers</h3>\r\n" +
"\t\t\t\t\t\t\t<ul class=\'list-group\'>\r\n" +
"\t\t\t\t\t\t\t\t<li ng-repeat=\'(index, header) in response.Headers\' class=\'list-group-item list-g" +
"roup-item-info\'>\r\n" +
"\t\t\t\t\t\t\t\t\t<b>{{header.Name}}:</b> {{header.Value}}\r\n" +
"\t\t\t\t\t\t\t\t</li>\r\n" +
"\t\t\t\t\t\t\t</ul>\r\n" +
"\t\t\t\t\t\t\t<h3>Body</h3>\r\n" +
"\t\t\t\t\t\t\t<ul class=\"list-group\">\r\n" +
"\t\t\t\t\t\t\t\t<li class=\'list-group-item list-group-item-info\' hljs=hljs source=\'response.Conte" +
"nt\'></li>\r\n" +
"\t\t\t\t\t\t\t\t<li ng-if=\"response.Exception\" class=\'list-group-item list-group-item-info\'>\r\n" +
"\t\t\t\t\t\t\t\t\t<b>Exception: </b><div>{{response.Exception}}</div>\r\n" +
"\t\t\t\t\t\t\t\t</li>\r\n" +
"\t\t\t\t\t\t\t</ul>\r\n" +
"\t\t\t\t\t\t</div>\r\n" +
"\t\t\t\t\t\t<div role=\"tabpanel\" class=\"tab-pane\" id=\"request\">\r\n" +
"\t\t\t\t\t\t\t<h3>Summary</h3>\r\n" +
"\t\t\t\t\t\t\t<ul class=\'list-group\'>\r\n" +
"\t\t\t\t\t\t\t\t<li class=\'list-group-item list-group-item-info\'><b>URL: </b><a href=\'{{request.En" +
"dpoint}}\' target=\'_blank\'>{{request.Endpoint}}</a></li>\r\n" +
"\t\t\t\t\t\t\t\t<li class=\'list-group-item list-group-item-info\'><b>HTTP Method: </b>POST</li>\r\n" +
"\t\t\t\t\t\t\t</ul>\r\n" +
"\t\t\t\t\t\t\t<h3>Headers</h3>\r\n" +
"\t\t\t\t\t\t\t<ul class=\'list-group\'>\r\n" +
"\t\t\t\t\t\t\t\t<li ng-repeat=\'(index, header) in request.Headers\' class=\'list-group-item list-gr" +
"oup-item-info\'>\r\n" +
"\t\t\t\t\t\t\t\t\t<b>{{header.Name}}:</b> {{header.Value}}\r\n" +
"\t\t\t\t\t\t\t\t</li>\r\n" +
"\t\t\t\t\t\t\t</ul>\r\n" +
"\t\t\t\t\t\t\t<h3>Payload</h3>\r\n" +
"\t\t\t\t\t\t\t<div hljs source=\'getRequestPayload(request)\'></div>\r\n" +
"\t\t\t\t\t\t</div>\r\n" +
"\t\t\t\t\t</div>\r\n" +
"\t\t\t\t</div>\r\n" +
"\t\t\t</div>\r\n" +
"\t\t</div>\r\n" +
"\t</div>\r\n" +
"</body>\r\n" +
"</html>\r\n");

        }
    }
}
