namespace ASP
{
    using System;
    
    /// <summary>Strongly-typed RazorViewPage used for ~/Views/System/admin.cshtml</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/System/admin.cshtml")]
    public class _Views_System_admin_cshtml : ElviRa.Web.Views.RazorViewPage<ElviRa.Web.Models.SystemAdminViewModel>
    {
public _Views_System_admin_cshtml()
{
}
public override void Execute()
{
Layout = "~/Views/Shared/lite.cshtml";

WriteLiteral("\r\n");

WriteLiteral("\r\n");

  
	var model = (ElviRa.Web.Models.SystemAdminViewModel)ViewData["model"];

WriteLiteral("\r\n\r\n");

 Page.Title = l("PageTitle'Administration");

WriteLiteral("\r\n\r\n\r\n");

DefineSection("header", () => {
WriteLiteral("\r\n\t<link type=\"text/css\" rel=\"stylesheet\"");

WriteAttribute("href", Tuple.Create(" href=\"", 229), Tuple.Create("\"", 268), 
Tuple.Create(Tuple.Create("", 236), Tuple.Create<System.Object, System.Int32>(style("jquery-ui.custom.css"), 236), false)
);

WriteLiteral(">\r\n\t<link type=\"text/css\" rel=\"stylesheet\"");

WriteAttribute("href", Tuple.Create(" href=\"", 311), Tuple.Create("\"", 362), 
Tuple.Create(Tuple.Create("", 318), Tuple.Create<System.Object, System.Int32>(style("datatables/jquery.dataTables.css"), 318), false)
);

WriteLiteral(">\r\n\t<style type=\"text/css\">\r\n\t\t.ajax\r\n\t\t{\r\n\t\t\tdisplay: inline-block;\r\n\t\t}\r\n\r\n\t\t.pause\r\n\t\t{\r\n\t\t\tborder-right: 5px solid #8D0A39;\r\n\t\t\tmargin-right: 1em;\r\n\t\t\tpadding-right: 1em;\r\n\t\t}\r\n\r\n\t\t.break\r\n\t\t{\r\n\t\t\tborder-bottom: 5px solid #8D0A39;\r\n\t\t\tmargin-bottom: 1em;\r\n\t\t\tpadding-bottom: 1em;\r\n\t\t}\r\n\r\n\t\t.columns\r\n\t\t{\r\n\t\t\tfont-size: 0.85em;\r\n\t\t}\r\n\r\n\t\t.ui-button\r\n\t\t{\r\n\t\t\tpadding-right: 1em;\r\n\t\t}\r\n\r\n\t\t.main .dataTables_wrapper .dataTables_filter\r\n\t\t{\r\n\t\t\tfloat: none;\r\n\t\t\ttext-align: left;\r\n\t\t\tdisplay: inline-block;\r\n\t\t\tborder-right: 5px solid #8D0A39;\r\n\t\t\tmargin-right: 1em;\r\n\t\t\tpadding-right: 1em;\r\n\t\t}\r\n\r\n\t\t.main .dataTables_wrapper .dataTables_paginate\r\n\t\t{\r\n\t\t\tfloat: none;\r\n\t\t\ttext-align: left;\r\n\t\t\tdisplay: inline-block;\r\n\t\t\tborder-right: 5px solid #8D0A39;\r\n\t\t\tmargin-right: 1em;\r\n\t\t\tpadding-right: 1em;\r\n\t\t}\r\n\r\n\t\t.main .dataTables_wrapper .dataTables_info\r\n\t\t{\r\n\t\t\tfloat: none;\r\n\t\t\ttext-align: left;\r\n\t\t\tdisplay: inline-block;\r\n\t\t\tborder-right: 5px solid #8D0A39;\r\n\t\t\tmargin-right: 1em;\r\n\t\t\tpadding-right: 1em;\r\n\t\t}\r\n\r\n\t\t.main .dataTables_wrapper .dataTables_length\r\n\t\t{\r\n\t\t\tfloat: none;\r\n\t\t\ttext-align: left;\r\n\t\t\tdisplay: inline-block;\r\n\t\t}\r\n\t</style>\r\n\r\n<script type=\"text/javascript\"");

WriteAttribute("src", Tuple.Create(" src=\"", 1549), Tuple.Create("\"", 1589), 
Tuple.Create(Tuple.Create("", 1555), Tuple.Create<System.Object, System.Int32>(script("jslibs/jquery.form.js"), 1555), false)
);

WriteLiteral("></script>\r\n<script type=\"text/javascript\"");

WriteAttribute("src", Tuple.Create(" src=\"", 1632), Tuple.Create("\"", 1682), 
Tuple.Create(Tuple.Create("", 1638), Tuple.Create<System.Object, System.Int32>(script("jslibs/jquery.dataTables.min.js"), 1638), false)
);

WriteLiteral("></script>\r\n\r\n\t<script type=\"text/javascript\">\r\n\t\t$(function(){\r\n\t\t\t$(\'form.ajax\').ajaxForm({\r\n\t\t\t\tbeforeSubmit: function() { return confirm(\'");

                                                           Write(l("Confirmation"));

WriteLiteral("\'); },\r\n\t\t\t\tsuccess: function(content) { $(\'#message\').html(content); },\r\n\t\t\t\terror: function(response) { $(\'#message\').html(JSON.parse(response.responseText).Exceptions.join(\"<br>\")); }\r\n\t\t\t})\r\n\r\n\t\t\t$(\'.columns\').dataTable({\r\n\t\t\t\tbJQueryUI: true,\r\n\t\t\t\tiDisplayLength: 5,\r\n\t\t\t\tsPaginationType: \'full_numbers\',\r\n\t\t\t\tsDom: \'<\"top\"fpil>rt\',\r\n\t\t\t\taLengthMenu: [5,10,25,50,100,200,500],\r\n\t\t\t\taaSorting: [[3,\'asc\']]\r\n\t\t\t});\r\n\t\t})\r\n\t</script>\r\n\r\n");
});

WriteLiteral("\r\n\r\n<div id=\"message\" class=\"break\">");

                         Write(l("System'Administration"));

WriteLiteral("</div>\r\n\r\n<div>\r\n\t<form");

WriteAttribute("action", Tuple.Create(" action=\"", 2375), Tuple.Create("\"", 2418), 
Tuple.Create(Tuple.Create("", 2384), Tuple.Create<System.Object, System.Int32>(Url.Action("DeleteAllProfiles"), 2384), false)
);

WriteLiteral(" method=\"post\" class=\"ajax pause\">\r\n\t\t<h3>");

      Write(l("System'DeleteAllProfiles"));

WriteLiteral("</h3>\r\n\t\t<button class=\"admin-go\">");

                             Write(l("Button\'Go"));

WriteLiteral("</button>\r\n\t</form>\r\n\r\n\t<form");

WriteAttribute("action", Tuple.Create(" action=\"", 2573), Tuple.Create("\"", 2612), 
Tuple.Create(Tuple.Create("", 2582), Tuple.Create<System.Object, System.Int32>(Url.Action("DeleteProfile"), 2582), false)
);

WriteLiteral(" method=\"post\" class=\"ajax pause\">\r\n\t\t<h3>");

      Write(l("System'DeleteProfile"));

WriteLiteral("</h3>\r\n\t\t<select name=\"username\">\r\n\t\t\t<option></option>\r\n");

  
foreach (var x in Model.Members)
{

WriteLiteral("<option");

WriteAttribute("value", Tuple.Create(" value=\"", 2793), Tuple.Create("\"", 2819), 
                                        Tuple.Create(Tuple.Create("", 2801), Tuple.Create<System.Object, System.Int32>(x.Username, 2801), false)
);

WriteLiteral(">");

                                                     Write(x.Name);

WriteLiteral(" (");

                                                                        Write(x.Username);

WriteLiteral(")</option>\r\n");

}

WriteLiteral("\r\n\t\t</select>\r\n\t\t<button class=\"admin-go\">");

                             Write(l("Button\'Go"));

WriteLiteral("</button>\r\n\t</form>\r\n\r\n\t<form");

WriteAttribute("action", Tuple.Create(" action=\"", 2958), Tuple.Create("\"", 3004), 
Tuple.Create(Tuple.Create("", 2967), Tuple.Create<System.Object, System.Int32>(Url.Action("DeleteCustomizations"), 2967), false)
);

WriteLiteral(" method=\"post\" class=\"ajax\">\r\n\t\t<h3>");

      Write(l("System'DeleteCustomizations"));

WriteLiteral("</h3>\r\n\t\t<select name=\"memberID\">\r\n\t\t\t<option></option>\r\n");

  
foreach (var x in Model.Members)
{

WriteLiteral("<option");

WriteAttribute("value", Tuple.Create(" value=\"", 3186), Tuple.Create("\"", 3206), 
                                        Tuple.Create(Tuple.Create("", 3194), Tuple.Create<System.Object, System.Int32>(x.ID, 3194), false)
);

WriteLiteral(">");

                                                 Write(x.Name);

WriteLiteral(" (");

                                                                  Write(x.Username);

WriteLiteral(")</option>\r\n");

}

WriteLiteral("\r\n\t\t</select>\r\n\t\t<button class=\"admin-go\">");

                             Write(l("Button\'Go"));

WriteLiteral("</button>\r\n\t</form>\r\n</div>\r\n\r\n<div class=\"break\"></div>\r\n\r\n<div>\r\n\t<table class=\"columns\">\r\n\t\t<thead>\r\n\t\t\t<tr>\r\n\t\t\t\t<td>Name</td>\r\n\t\t\t\t<td>Description</td>\r\n\t\t\t\t<td>Heading</td>\r\n\t\t\t\t<td>Justification</td>\r\n\t\t\t\t<td>Asset Types</td>\r\n\t\t\t\t<td>Attribute Definitions</td>\r\n\t\t\t\t<td>Column Terms</td>\r\n\t\t\t</tr>\r\n\t\t</thead>\r\n\t\t<tbody class=\"admin-tbody\">\r\n");

  
foreach (var x in Model.Columns)
{

WriteLiteral("<tr>\r\n\t\t\t\t<td>");

      Write(x.Name);

WriteLiteral("</td>\r\n\t\t\t\t<td>");

      Write(l(x.Description));

WriteLiteral("</td>\r\n\t\t\t\t<td>");

      Write(l(x.Heading));

WriteLiteral("</td>\r\n\t\t\t\t<td>");

      Write(x.Justify);

WriteLiteral("</td>\r\n\t\t\t\t<td><ul>");

                   foreach (var xx in x.AssetTypes)
				{

WriteLiteral("<li>");

                             Write(xx);

WriteLiteral("</li>\r\n");

				}

WriteLiteral("</ul></td>\r\n\t\t\t\t<td><ul>");

                   foreach (var xx in x.Attributes)
				{

WriteLiteral("<li>");

                             Write(xx);

WriteLiteral("</li>\r\n");

				}

WriteLiteral("</ul></td>\r\n\t\t\t\t<td><ul>");

                   foreach (var xx in x.Selection)
				{

WriteLiteral("<li>");

                             Write(xx);

WriteLiteral("</li>\r\n");

				}

WriteLiteral("</ul></td>\r\n\t\t\t</tr>\r\n");

}

WriteLiteral("\r\n\t\t</tbody>\r\n\t</table>\r\n</div>");

        }
    }
}
#pragma warning restore 1591
