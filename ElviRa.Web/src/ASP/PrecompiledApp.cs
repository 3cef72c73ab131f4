using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web.Hosting;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Web.Routing;
using System.Web.WebPages;

namespace ASP {
    [GeneratedCode("RazorGenerator", "2.0.0.0")]
    [PageVirtualPath("~/Views/Idea/_imageLinks.cshtml")]
    public class _Views_Idea__imageLinks_cshtml : global::ElviRa.Web.Views.RazorViewPage<dynamic> {

        public override void Execute() {
#line 1 "..\..\Views\Idea\_imageLinks.cshtml"
 
    var links = (IEnumerable<string>)ViewData["field"];

#line default
#line hidden

     WriteLiteral("\r\n\r\n");

 if (links != null && links.Any())
    {

#line default
#line hidden

     WriteLiteral("\t<div");
     WriteLiteral(" class=\"attached-images\"");
     WriteLiteral(">\r\n\t\t<div");
     WriteLiteral(" class=\"images_container\"");
     WriteLiteral(">\r\n");

#line 7 "..\..\Views\Idea\_imageLinks.cshtml"
             foreach (var link in links)
            {

#line default
#line hidden

     WriteLiteral("\t\t\t\t<div");
     WriteLiteral(" class=\"image_container\"");
     WriteLiteral(">\r\n\t\t\t\t\t<a");
     WriteLiteral(" class=\"image_link\"");

     WriteAttribute("href", Tuple.Create(" href=\"", 272), Tuple.Create("\"", 288)
, Tuple.Create(Tuple.Create("", 279), Tuple.Create<System.Object, System.Int32>(link
#line 9 "..\..\Views\Idea\_imageLinks.cshtml"
                                  , 279), false)
);

     WriteLiteral(" target=\"_blank\"");
     WriteLiteral(">\r\n\t\t\t\t\t\t<img");
     WriteLiteral(" class=\"image\"");

     WriteAttribute("src", Tuple.Create(" src=\"", 332), Tuple.Create("\"", 347)

#line 10 "..\..\Views\Idea\_imageLinks.cshtml"
, Tuple.Create(Tuple.Create("", 338), Tuple.Create<System.Object, System.Int32>(link
#line 10 "..\..\Views\Idea\_imageLinks.cshtml"
        , 338), false)
);

     WriteLiteral(" alt=\"AttachedImage\"");
     WriteLiteral(" />\r\n\t\t\t\t\t</a>\r\n\t\t\t\t</div>\r\n");

#line 13 "..\..\Views\Idea\_imageLinks.cshtml"
			}

#line default
#line hidden

     WriteLiteral("\t\t</div>\r\n\t</div>\r\n");

#line 16 "..\..\Views\Idea\_imageLinks.cshtml"
}

#line default
#line hidden

        }
    }
}

namespace ASP {
    [GeneratedCode("RazorGenerator", "2.0.0.0")]
    [PageVirtualPath("~/Views/Idea/_relationlinks.cshtml")]
    public class _Views_Idea__relationlinks_cshtml : global::ElviRa.Web.Views.RazorViewPage<dynamic> {

        public override void Execute() {
#line 1 "..\..\Views\Idea\_relationlinks.cshtml"
 
var relations = (ElviRa.Web.Models.Details.IdeaRelationsViewModel)ViewData["relations"];

#line default
#line hidden

     WriteLiteral("\r\n\r\n\r\n<ul>\r\n");

     WriteLiteral("    ");

#line 6 "..\..\Views\Idea\_relationlinks.cshtml"
Write(Html.Partial("_relationLink",new ViewDataDictionary{ {"viewmodel",relations.Epics} }));

#line default
#line hidden

     WriteLiteral("\r\n");

     WriteLiteral("    ");

#line 7 "..\..\Views\Idea\_relationlinks.cshtml"
Write(Html.Partial("_relationLink",new ViewDataDictionary{ {"viewmodel",relations.Stories} }));

#line default
#line hidden

     WriteLiteral("\r\n");

     WriteLiteral("    ");

#line 8 "..\..\Views\Idea\_relationlinks.cshtml"
Write(Html.Partial("_relationLink", new ViewDataDictionary { { "viewmodel", relations.Requests } }));

#line default
#line hidden

     WriteLiteral("\r\n</ul>");

        }
    }
}

namespace ASP {
    [GeneratedCode("RazorGenerator", "2.0.0.0")]
    [PageVirtualPath("~/Views/Import/ConfigureWindows.cshtml")]
    public class _Views_Import_ConfigureWindows_cshtml : global::ElviRa.Web.Views.RazorViewPage<dynamic> {

        public override void Execute() {
#line 1 "..\..\Views\Import\ConfigureWindows.cshtml"
 
	var windows = (string)ViewData["windows"];
	var errors = (string)ViewData["errors"];
	var message = (string)ViewData["message"];

#line default
#line hidden

     WriteLiteral("\r\n\r\n\r\n<div");

     WriteLiteral(" class=\"error\"");

     WriteLiteral(">");

#line 9 "..\..\Views\Import\ConfigureWindows.cshtml"
Write(errors);

#line default
#line hidden

     WriteLiteral("</div>\r\n<h1");

     WriteLiteral(" class=\"message\"");

     WriteLiteral(">");

#line 10 "..\..\Views\Import\ConfigureWindows.cshtml"
Write(message);

#line default
#line hidden

     WriteLiteral("</h1>\r\n\r\n<span");

     WriteLiteral(" data-action=\"");

#line 12 "..\..\Views\Import\ConfigureWindows.cshtml"
           Write(Url.Action("ConfigureWindows"));

#line default
#line hidden

     WriteLiteral("\"");

     WriteLiteral(" data-method=\"post\"");

     WriteLiteral(" class=\"import-windows\"");

     WriteLiteral(">\r\n\t<div>");

#line 13 "..\..\Views\Import\ConfigureWindows.cshtml"
     Write(l("Admin`ImportWindows`Description"));

#line default
#line hidden

     WriteLiteral("</div>\r\n\t<button");

     WriteLiteral(" type=\"button\"");

     WriteLiteral(" class=\"add create-btn\"");

     WriteLiteral(">Add</button>\r\n\r\n\t<ul></ul>\r\n\r\n\t<button");

     WriteLiteral(" type=\"submit\"");

     WriteLiteral(" class=\"confirm-btn\"");

     WriteLiteral(">Save</button>\r\n</span>\r\n\r\n<script");

     WriteLiteral(" type=\"text/x-template\"");

     WriteLiteral(" class=\"import-window-template\"");

     WriteLiteral(">\r\n\t<li class=\"import-window\">\r\n\t\t<label>\r\n\t\t\tOpen Time\r\n\t\t\t<input type=\"time\" name=\"ImportWindows[X].OpenTimeLocal\" class=\"open\" placeholder=\"11:30 AM\">\r\n\t\t</label>\r\n\r\n\t\t<label>\r\n\t\t\tClose Time\r\n\t\t\t<input type=\"time\" name=\"ImportWindows[X].CloseTimeLocal\" class=\"close\" placeholder=\"2:00 PM\">\r\n\t\t</label>\r\n\r\n\t\t<button type=\"button\" class=\"remove delete-btn\">Remove</button>\r\n\t</li>\r\n</script>\r\n\r\n<script");

     WriteLiteral(" type=\"text/javascript\"");

     WriteLiteral(">\r\n\t$(function () {\r\n\t\tvar $container = $(\'.import-windows\').formify().ajaxForm({\r\n\t\t\tbeforeSerialize: adjustTimes,\r\n\t\t\tsuccess: function (data) { $(\'.main-content\').html(data); }\r\n\t\t});\r\n\r\n\t\t$container.on(\'click\', \'.add\', function () {\r\n\t\t\tvar template = $(\'.import-window-template\')[0].textContent;\r\n\t\t\t$container.find(\'ul\').append(template);\r\n\r\n\t\t\tadjustFormNames();\r\n\t\t});\r\n\r\n\t\t$container.on(\'click\', \'.remove\', function () {\r\n\t\t\t$(this).closest(\'.import-window\').remove();\r\n\r\n\t\t\tadjustFormNames();\r\n\t\t});\r\n\r\n\t\tfunction adjustFormNames() {\r\n\t\t\tvar $windows = $(\'.import-windows .import-window\');\r\n\t\t\tvar windowCount = 0;\r\n\r\n\t\t\t$windows.each(function () {\r\n\t\t\t\tvar $window = $(this);\r\n\r\n\t\t\t\t$window.find(\'.open\').attr(\'name\', \'ImportWindows[\' + windowCount + \'].OpenTimeLocal\');\r\n\t\t\t\t$window.find(\'.close\').attr(\'name\', \'ImportWindows[\' + windowCount + \'].CloseTimeLocal\');\r\n\r\n\t\t\t\twindowCount += 1;\r\n\t\t\t});\r\n\t\t}\r\n\r\n\t\tfunction adjustTimes() {\r\n\t\t\tvar $windows = $(\'.import-windows .import-window\');\r\n\t\t\t$windows.each(function () {\r\n\t\t\t\tvar $window = $(this);\r\n\r\n\t\t\t\tvar $open = $window.find(\'.open\');\r\n\t\t\t\t$open.val(timeFromDate(parseDate($open.val())));\r\n\r\n\t\t\t\tvar $close = $window.find(\'.close\');\r\n\t\t\t\t$close.val(timeFromDate(parseDate($close.val())));\r\n\t\t\t});\r\n\t\t}\r\n\r\n\t\tfunction parseDate(string) {\r\n\t\t\treturn new Date(\'1/1/2001 \' + string);\r\n\t\t}\r\n\r\n\t\tfunction timeFromDate(date) {\r\n\t\t\treturn pad2(date.getHours()) + \':\' + pad2(date.getMinutes()) + \':\' + pad2(date.getSeconds());\r\n\t\t}\r\n\r\n\t\tfunction pad2(val) {\r\n\t\t\treturn (\'00\' + val).slice(-2);\r\n\t\t}\r\n\r\n\t\tvar windows = ");

#line 67 "..\..\Views\Import\ConfigureWindows.cshtml"
                Write(Html.Raw(windows));

#line default
#line hidden

     WriteLiteral(";\r\n\t\t_.each(windows, function (win) {\r\n\t\t\tvar template = $(\'.import-window-template\')[0].textContent;\r\n\t\t\t$container.find(\'ul\').append(template);\r\n\r\n\t\t\tvar $window = $container.find(\'.import-window:last\');\r\n\t\t\t$window.find(\'.open\').val(win.OpenTimeLocal.slice(-8));\r\n\t\t\t$window.find(\'.close\').val(win.CloseTimeLocal.slice(-8));\r\n\t\t});\r\n\t\tadjustFormNames();\r\n\t});\r\n</script>\r\n");

        }
    }
}

namespace ASP {
    [GeneratedCode("RazorGenerator", "2.0.0.0")]
    [PageVirtualPath("~/Views/Import/Errors.cshtml")]
    public class _Views_Import_Errors_cshtml : global::ElviRa.Web.Views.RazorViewPage<dynamic> {

        public override void Execute() {
#line 1 "..\..\Views\Import\Errors.cshtml"
 
	var errors = (IList<ElviRa.Web.Import.XLSImportError>)ViewData["errors"];

#line default
#line hidden

     WriteLiteral("\r\n\r\n<div");

     WriteLiteral(" id=\"results\"");

     WriteLiteral(">\r\n");

#line 5 "..\..\Views\Import\Errors.cshtml"
    
#line default
#line hidden

#line 5 "..\..\Views\Import\Errors.cshtml"
foreach (var error in errors) {

#line default
#line hidden

     WriteLiteral("\t\t<div");

     WriteLiteral(" class=\"result\"");

     WriteLiteral(">\r\n");

#line 7 "..\..\Views\Import\Errors.cshtml"
			if (!string.IsNullOrWhiteSpace(error.SheetName)) {

#line default
#line hidden

     WriteLiteral("\t\t\t\t<span");

     WriteLiteral(" class=\"sheet\"");

     WriteLiteral(">\r\n\t\t\t\t\t<span");

     WriteLiteral(" class=\"label\"");

     WriteLiteral(">");

#line 8 "..\..\Views\Import\Errors.cshtml"
               Write(l("Title'Sheet"));

#line default
#line hidden

     WriteLiteral(":</span> ");

#line 8 "..\..\Views\Import\Errors.cshtml"
                                          Write(error.SheetName);

#line default
#line hidden

     WriteLiteral("\r\n\t\t\t\t</span>\r\n");

#line 10 "..\..\Views\Import\Errors.cshtml"
				if (error.RowIndex.HasValue) {

#line default
#line hidden

     WriteLiteral("\t\t\t\t\t<span");

     WriteLiteral(" class=\"row\"");

     WriteLiteral(">\r\n\t\t\t\t\t\t<span");

     WriteLiteral(" class=\"label\"");

     WriteLiteral(">");

#line 11 "..\..\Views\Import\Errors.cshtml"
                   Write(l("Title'Row"));

#line default
#line hidden

     WriteLiteral(":</span> ");

#line 11 "..\..\Views\Import\Errors.cshtml"
                                        Write(error.RowIndex.HasValue ? error.RowIndex.ToString() : "");

#line default
#line hidden

     WriteLiteral("\r\n\t\t\t\t\t</span>\r\n");

#line 13 "..\..\Views\Import\Errors.cshtml"
				}
			}

#line default
#line hidden

     WriteLiteral("\r\n\t\t\t<span");

     WriteLiteral(" class=\"error\"");

     WriteLiteral(">");

#line 15 "..\..\Views\Import\Errors.cshtml"
                  Write(Html.Raw(l(error.ErrorMessage)));

#line default
#line hidden

     WriteLiteral("</span>\r\n\t\t</div>\r\n");

#line 17 "..\..\Views\Import\Errors.cshtml"
}

#line default
#line hidden

     WriteLiteral("</div>\r\n");

        }
    }
}
