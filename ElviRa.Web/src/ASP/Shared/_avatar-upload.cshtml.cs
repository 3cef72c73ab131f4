namespace ASP
{
    using System;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.UI;
    using System.Web.WebPages;
    using ElviRa.Web;
    using ElviRa.Web.Views;
    using ElviRa.Web.Models;
        

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_avatar-upload.cshtml")]
    public class _Views_Shared__avatar_upload_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Shared__avatar_upload_cshtml()
        {
        }
        public override void Execute()
        {
            
            #line 6 "..\..\Views\Shared\_avatar-upload.cshtml"
	var model = (ImageViewModel) ViewData["image"];

	var maxUploadBytes = Global.MaxUploadBytes;

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n<div");

WriteLiteral(" class=\"avatar-container\"");

WriteLiteral(">\r\n\t<img");

WriteLiteral(" class=\"avatar-image avatar-large\"");

WriteAttribute("title", Tuple.Create(" title=\"", 175), Tuple.Create("\"", 208), 
            Tuple.Create(Tuple.Create("", 183), Tuple.Create<System.Object, System.Int32>(l("Dialog`Title`Avatar")
, 183), false)
);

WriteAttribute("src", Tuple.Create(" src=\"", 209), Tuple.Create("\"", 230), 
            Tuple.Create(Tuple.Create("", 215), Tuple.Create<System.Object, System.Int32>(model.ImageUrl
, 215), false)
);

WriteLiteral(">\r\n");

            
            #line 14 "..\..\Views\Shared\_avatar-upload.cshtml"
	if (model.IsEditable) {
		
            
            #line default
            #line hidden
WriteLiteral("\t\t<div");

WriteLiteral(" id=\"edit_avatar\"");

WriteLiteral(" data-action=\"");

            
            #line 15 "..\..\Views\Shared\_avatar-upload.cshtml"
                                                                               Write(Url.Action("UploadImage", "Image"));

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral(">\r\n\t\t\t<input");

WriteLiteral(" id=\"avatar_file\"");

WriteLiteral(" type=\"file\"");

WriteLiteral(" name=\"avatar\"");

WriteLiteral(" />\r\n\t\t\t<button");

WriteLiteral(" type=\"button\"");

WriteLiteral(" class=\"button\"");

WriteLiteral(" id=\"remove_avatar\"");

WriteLiteral(" data-url=\"");

            
            #line 16 "..\..\Views\Shared\_avatar-upload.cshtml"
                                                                                                                               Write(model.DefaultUrl);

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral(" data-oid=\"");

            
            #line 16 "..\..\Views\Shared\_avatar-upload.cshtml"
                                                                                                                                                                   Write(model.DefaultOid);

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral(">");

            
            #line 16 "..\..\Views\Shared\_avatar-upload.cshtml"
                                                                                                                                                                                              Write(l("Button'Remove"));

            
            #line default
            #line hidden
WriteLiteral("</button>\r\n\t\t\t<p>");

            
            #line 17 "..\..\Views\Shared\_avatar-upload.cshtml"
  Write(l("Message'Avatar'Prompt"));

            
            #line default
            #line hidden
WriteLiteral("</p>\r\n\t\t\t<p>");

            
            #line 18 "..\..\Views\Shared\_avatar-upload.cshtml"
  Write(l("Message'Avatar'Size"));

            
            #line default
            #line hidden
WriteLiteral("</p>\r\n\t\t</div>\r\n");

            
            #line 20 "..\..\Views\Shared\_avatar-upload.cshtml"
	}
	

            
            #line default
            #line hidden
WriteLiteral("</div>\r\n\r\n");

            
            #line 23 "..\..\Views\Shared\_avatar-upload.cshtml"
 if (model.IsEditable) {

            
            #line default
            #line hidden
WriteLiteral("\t");

WriteLiteral("<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\r\n\t\tV1.Uses('V1.Errors');\r\n\t\tV1.Uses('V1.Topics');\r\n\r\n\t\t$(document).ready(function() {\r\n\r\n\t\t\t//styling\r\n\t\t\t$(\".avatar .button\").button();\r\n\r\n\t\t\t$(\"#edit_avatar\").formify().ajaxForm({\r\n\t\t\t\t// with the file input, \'success\' really means \'complete\'\r\n\t\t\t\tsuccess: function(responseText, statusText, xhr, $element) {\r\n\t\t\t\t\t$(\".avatar\").unblock();\r\n\r\n\t\t\t\t\tresponseText = $(responseText).text(); //other side of FileUploadJsonResult\r\n\r\n\t\t\t\t\tvar payloadObject;\r\n\r\n\t\t\t\t\ttry {\r\n\t\t\t\t\t\tpayloadObject = $.parseJSON(responseText);\r\n\t\t\t\t\t} catch (exception) {\r\n\t\t\t\t\t\tpayloadObject = { Exceptions: ");

            
            #line 43 "..\..\Views\Shared\_avatar-upload.cshtml"
                                       Write(json(l("Message`Avatar`GeneralError")));

            
            #line default
            #line hidden
WriteLiteral(" };\r\n\t\t\t\t\t}\r\n\r\n\t\t\t\t\tif (payloadObject.Exceptions)\r\n\t\t\t\t\t// TODO: doesn\'t" +
" work in IE:\r\n\t\t\t\t\t\tV1.Errors.Log(payloadObject.Exceptions);\r\n\t\t\t\t\telse" +
"\r\n\t\t\t\t\t\tV1.Topics.Publish(\'Image/Uploaded\', payloadObject);\r\n\t\t\t\t}" +
"\r\n\t\t\t});\r\n\r\n\t\t\t$(\'#avatar_file\').change(function(event) {\r\n\t\t\t\tif " +
"(this.files.length > 0) {\r\n\t\t\t\t\tif (this.files[0].size > ");

            
            #line 60 "..\..\Views\Shared\_avatar-upload.cshtml"
                                            Write(maxUploadBytes);

            
            #line default
            #line hidden
WriteLiteral(") {\r\n\t\t\t\t\t\tV1.Errors.Log(V1.Loc.Resolve(\"Message\'Avatar\'GeneralError\"));" +
"\r\n\t\t\t\t\t}\r\n\t\t\t\t\telse {\r\n\t\t\t\t\t\t$(\".avatar\").block({ message: \'\' });\r\n\t\t\t" +
"\t\t\t\t$(this).closest(\'form\').submit();\r\n\t\t\t\t\t}\r\n\t\t\t\t}\r\n\t\t\t});\r\n\r\n\t" +
"\t\tV1.Topics.Subscribe(\'Image/Uploaded\', function(data) {\r\n\t\t\t\tupdateAvatarIm" +
"age(data.Url);\r\n\t\t\t});\r\n\r\n\t\t\tfunction updateAvatarImage(src) {\r\n\t\t\t\t$(\"" +
".avatar-image\").attr(\'src\', src);\r\n\t\t\t};\r\n\r\n\t\t\t$(\"#remove_avatar\").click" +
"(function() {\r\n\t\t\t\tvar data = $(this).data();\r\n\t\t\t\tvar payload = {\r\n\t\t\t\t" +
"\tUrl: data.url,\r\n\t\t\t\t\tOidToken: data.oid\r\n\t\t\t\t}\r\n\t\t\t\tV1.Topics.Publish" +
"(\'Image/Uploaded\', payload);\r\n\t\t\t\t$(\'#avatar_file\').val(\"\");\r\n\t\t\t});\r\n\t\t" +
"});\r\n\t</script>\r\n");

            
            #line 83 "..\..\Views\Shared\_avatar-upload.cshtml"
}

            
            #line default
            #line hidden
        }
    }
}
