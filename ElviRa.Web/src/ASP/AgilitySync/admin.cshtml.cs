namespace ASP
{
    using System;
    using System.CodeDom.Compiler;
    using System.Security;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.WebPages;
    using ElviRa.Web;
    using ElviRa.Web.Models;
    using ElviRa.Web.Views;

    [GeneratedCode("RazorGenerator", "2.0.0.0")]
    [PageVirtualPath("~/Views/AgilitySync/admin.cshtml")]
    public class _Views_AgilitySync_admin_cshtml : RazorViewPage<AgilitySyncConfigurationViewModel>
    {
        #region Public Methods and Operators

        public override void Execute()
        {
            WriteLiteral("\r\n");


            WriteLiteral("\r\n<div");

            WriteLiteral(" id=\"AgilitySyncRoot\"");

            WriteLiteral(">\r\n\t<h1>");

            Write(l("PageTitle'AgilitySync'Admin"));

            WriteLiteral("</h1>\r\n\t<div");

            WriteLiteral(" id=\"AgilitySyncAdmin\"");

            WriteLiteral(" data-enable-href=\"");


            Write(Url.Action("Enable"));


            WriteLiteral("\"");

            WriteLiteral(" data-disable-href=\"");


            Write(Url.Action("Disable"));


            WriteLiteral("\"");

            WriteLiteral(">\r\n\t\t<dl>\r\n\t\t\t<dt><label");

            WriteLiteral(" for=\"agilitysync-enabled\"");

            WriteLiteral(">");


            Write(DisplayNameFor(x => x.Enabled));


            WriteLiteral(" :</label></dt>\r\n\t\t\t<dd><input");

            WriteLiteral(" type=\"checkbox\"");

            WriteLiteral(" id=\"agilitysync-enabled\"");

            WriteAttribute(
                           "name",
                           Tuple.Create(" name=\"", 413),
                           Tuple.Create("\"", 442),
                           Tuple.Create(Tuple.Create("", 420),
                                        Tuple.Create<object, int>(NameFor(x => x.Enabled), 420),
                                        false));




            WriteAttribute( "checked",
                           Tuple.Create(" checked=\"", 443),
                           Tuple.Create("\"", 467),
                           Tuple.Create(Tuple.Create("", 453),
                                        Tuple.Create<object, int>(Model.Enabled, 453),
                                        false));
            WriteLiteral(" value=\"true\"");

            WriteLiteral("></dd>\r\n\t\t</dl>\r\n\t\t<dl>\r\n\t\t\t<dt><label");

            WriteLiteral(" for=\"agilitysync-url\"");

            WriteLiteral(">");


            Write(DisplayNameFor(x => x.Url));


            WriteLiteral(":</label></dt>\r\n\t\t\t<dd>\r\n\t\t\t\t<input");

            WriteLiteral(" type=\"text\"");

            WriteLiteral(" id=\"agilitysync-url\"");

            WriteAttribute(
                           "name",
                           Tuple.Create(" name=\"", 637),
                           Tuple.Create("\"", 662),
                           Tuple.Create(Tuple.Create("", 644),
                                        Tuple.Create<object, int>(NameFor(x => x.Url), 644),
                                        false));




            WriteAttribute( "value",
                           Tuple.Create(" value=\"", 663),
                           Tuple.Create("\"", 681),
                           Tuple.Create(Tuple.Create("", 671),
                                        Tuple.Create<object, int>(Model.Url, 671),
                                        false));
            WriteLiteral(">\r\n\t\t\t\t<span");

            WriteLiteral(" class=\"required-indicator error\"");

            WriteLiteral(">*</span> \r\n\t\t\t\t<label");

            WriteLiteral(" for=\"agilitysync-url\"");

            WriteLiteral(" class=\"error\"");

            WriteLiteral(">");


            Write(LocalizedValidationTextFor(x => x.Url));


            WriteLiteral("</label>\r\n\t\t\t</dd>\r\n\t\t</dl>\r\n\r\n\t\t<div");

            WriteLiteral(" id=\"button-container\"");

            WriteLiteral(">\r\n\t\t\t<button");

            WriteLiteral(" type=\"submit\"");

            WriteLiteral(" class=\"confirm-btn\"");

            WriteLiteral(">");


            Write(l("Button`Save"));


            WriteLiteral("</button>\r\n\t\t\t<button");

            WriteLiteral(" type=\"reset\"");

            WriteLiteral(" class=\"cancel-btn\"");

            WriteLiteral(">");


            Write(l("Button`Cancel"));


            WriteLiteral("</button>\r\n\t\t</div>\r\n\r\n\t\t<dl>\r\n\t\t\t<dt></dt>\r\n\t\t\t<dd");

            WriteLiteral(" id=\"agilitysync-integration-messages\"");

            WriteLiteral(">\r\n");


            if (Model.Success)
            {
                WriteLiteral("\t\t\t\t\t<div");

                WriteLiteral(" class=\"message\"");

                WriteLiteral(">");


                Write(l("Text`AgilitySync`UpdateSuccess"));


                WriteLiteral("</div>\r\n");
            }

            WriteLiteral("\t\t\t</dd>\r\n\t\t</dl>\r\n\t</div>\r\n</div>\r\n\r\n<script");

            WriteLiteral(" type=\"text/javascript\"");

            WriteLiteral(">\r\n\tAgilitySyncAdmin = (function ($) {\r\n\t\tfunction handleChange() {\r\n\t\t\t$(th" +
                             "is.options.disableableFields).prop(\"disabled\", !this.isEnabled());\r\n\t\t}\r\n\r\n\t\t" + "function handleSubmitSuccess(data) {\r\n\t\t\t$(this.options.root).replaceWith(data);\r\n\t\t}\r" +
                             "\n\r\n\t\tfunction handleSubmit(e) {\r\n\t\t\tvar href = $(this.options.form).data(this.isEna" +
                             "bled() ? \"enable-href\" : \"disable-href\");\r\n\t\t\t$.post(href, this.getFormData(), $.proxy" +
                             "(handleSubmitSuccess, this), 'html');\r\n\t\t\te.preventDefault();\r\n\t\t\te.stopImmediatePro" +
                             "pagation();\r\n\t\t}\r\n\r\n\t\tfunction fadeMessage() {\r\n\t\t\t$(this.options.messages).children()." +
                             "fadeOut(1000, function () { $(this).remove(); });\r\n\t\t}\r\n\r\n\t\tvar constructor = functi" +
                             "on (options) {\r\n\t\t\tthis.options = options;\r\n\t\t\t$(this.options.enabled).on(\"change\", $" +
                             ".proxy(handleChange, this)).trigger(\"change\");\r\n\t\t\t$(this.options.submit).on(\"click\", $.p" +
                             "roxy(handleSubmit, this));\r\n\t\t\t$(this.options.form).on(\"change keydown\", $.proxy(fadeMess" +
                             "age, this));\r\n\t\t};\r\n\r\n\t\tconstructor.prototype.isEnabled = function () {\r\n\t\t\treturn $(this." +
                             "options.enabled).is(\":checked\");\r\n\t\t};\r\n\r\n\t\tconstructor.prototype.getFormData = function" +
                             " () {\r\n\t\t\treturn $(this.options.form).find(\":input\").serialize();\r\n\t\t};\r\n\r\n\t\tretur" +
                             "n constructor;\r\n\t})(jQuery);\r\n\r\n\t$(function () {\r\n\r\n\t\tvar options = {\r\n\t\t\troot: " +
                             "\"#AgilitySyncRoot\",\r\n\t\t\tform: \"#AgilitySyncAdmin\",\r\n\t\t\tenabled: \"#agilitysync-enabled\"" +
                             ",\r\n\t\t\tdisableableFields: \"#agilitysync-url\",\r\n\t\t\tsubmit: \"#AgilitySyncAdmin button[ty" +
                             "pe=submit]\",\r\n\t\t\tmessages: \"#agilitysync-integration-messages\"\r\n\t\t};\r\n\r\n\t\tvar agilitySync" +
                             "Admin = new AgilitySyncAdmin(options);\r\n\t});\r\n\r\n</script>");
        }

        #endregion
    }
}
