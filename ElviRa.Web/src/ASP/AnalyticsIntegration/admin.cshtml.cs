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
    [PageVirtualPath("~/Views/AnalyticsIntegration/admin.cshtml")]
    public class _Views_AnalyticsIntegration_admin_cshtml :
        RazorViewPage<AnalyticsConfigurationViewModel>
    {
        #region Public Methods and Operators

        public override void Execute()
        {
            WriteLiteral("\r\n");



            WriteLiteral("<h1>Configure Analytics</h1>\r\n<div");

            WriteLiteral(" id=\"AnalyticsIntegrationAdmin\"");

            WriteLiteral(" data-enable-href=\"");

            Write(Url.Action("Enable"));

            WriteLiteral("\"");

            WriteLiteral(" data-disable-href=\"");

            Write(Url.Action("Disable"));

            WriteLiteral("\"");

            WriteLiteral(">\r\n\t<dl>\r\n\t\t<dt><label");

            WriteLiteral(" for=\"analytics-enabled\"");

            WriteLiteral(">");

            Write(DisplayNameFor(x => x.Enabled));

            WriteLiteral(" :</label></dt>\r\n\t\t<dd><input");

            WriteLiteral(" type=\"checkbox\"");

            WriteLiteral(" id=\"analytics-enabled\"");

            WriteAttribute("name",
                        Tuple.Create(" name=\"", 367),
                        Tuple.Create("\"", 396),
                        Tuple.Create(Tuple.Create("", 374),
                                     Tuple.Create<object, int>(NameFor(x => x.Enabled), 374),
                                     false));

            WriteAttribute("checked",
                        Tuple.Create(" checked=\"", 397),
                        Tuple.Create("\"", 421),
                        Tuple.Create(Tuple.Create("", 407),
                                     Tuple.Create<object, int>(Model.Enabled, 407),
                                     false));

            WriteLiteral(" value=\"true\"");

            WriteLiteral("></dd>\r\n\t</dl>\r\n\t<dl>\r\n\t\t<dt><label");

            WriteLiteral(" for=\"analytics-url\"");

            WriteLiteral(">");

            Write(DisplayNameFor(x => x.Url));

            WriteLiteral(":</label></dt>\r\n\t\t<dd>\r\n\t\t\t<input");

            WriteLiteral(" type=\"text\"");

            WriteLiteral(" id=\"analytics-url\"");

            WriteAttribute("name",
                        Tuple.Create(" name=\"", 582),
                        Tuple.Create("\"", 607),
                        Tuple.Create(Tuple.Create("", 589),
                                     Tuple.Create<object, int>(NameFor(x => x.Url), 589),
                                     false));

            WriteAttribute("value",
                        Tuple.Create(" value=\"", 608),
                        Tuple.Create("\"", 626),
                        Tuple.Create(Tuple.Create("", 616),
                                     Tuple.Create<object, int>(Model.Url, 616),
                                     false));

            WriteLiteral(">\r\n\t\t\t<span");

            WriteLiteral(" class=\"required-indicator error\"");

            WriteLiteral(">*</span>\r\n\t\t\t<label");

            WriteLiteral(" for=\"analytics-url\"");

            WriteLiteral(" class=\"error\"");

            WriteLiteral(">");

            Write(LocalizedValidationTextFor(x => x.Url));

            WriteLiteral("</label>\r\n\t\t</dd>\r\n\t</dl>\r\n\t<dl>\r\n\t\t<dt><label");

            WriteLiteral(" for=\"analytics-signing-key\"");

            WriteLiteral(">");

            Write(DisplayNameFor(x => x.SigningKey));

            WriteLiteral(":</label></dt>\r\n\t\t<dd>\r\n\t\t\t<input");

            WriteLiteral(" type=\"text\"");

            WriteLiteral(" id=\"analytics-signing-key\"");

            WriteAttribute("name",
                        Tuple.Create(" name=\"", 946),
                        Tuple.Create("\"", 978),
                        Tuple.Create(Tuple.Create("", 953),
                                     Tuple.Create<object, int>(NameFor(x => x.SigningKey), 953),
                                     false));

            WriteAttribute("value",
                        Tuple.Create(" value=\"", 979),
                        Tuple.Create("\"", 1004),
                        Tuple.Create(Tuple.Create("", 987),
                                     Tuple.Create<object, int>(Model.SigningKey, 987),
                                     false));

            WriteLiteral(">\r\n\t\t\t<span");

            WriteLiteral(" class=\"required-indicator error\"");

            WriteLiteral(">*</span>\r\n\t\t\t<label");

            WriteLiteral(" for=\"analytics-signing-key\"");

            WriteLiteral(" class=\"error\"");

            WriteLiteral(">");

            Write(LocalizedValidationTextFor(x => x.SigningKey));

            WriteLiteral("</label>\r\n\t\t</dd>\r\n\t</dl>\r\n\r\n\t<div");

            WriteLiteral(" id=\"button-container\"");

            WriteLiteral(">\r\n\t\t<button");

            WriteLiteral(" type=\"button\"");

            WriteLiteral(" class=\"alt-btn\"");

            WriteLiteral(" id=\"test_analytics\"");

            WriteLiteral(" data-href=\"");

            Write(Url.Action("TestConfig"));

            WriteLiteral("\"");

            WriteLiteral(">");

            Write(l("Button`TestConnection"));

            WriteLiteral("</button>\r\n\t\t<button");

            WriteLiteral(" type=\"submit\"");

            WriteLiteral(" class=\"confirm-btn\"");

            WriteLiteral(">");

            Write(l("Button`Save"));

            WriteLiteral("</button>\r\n\t\t<button");

            WriteLiteral(" type=\"reset\"");

            WriteLiteral(" class=\"cancel-btn\"");

            WriteLiteral(">");

            Write(l("Button`Cancel"));

            WriteLiteral("</button>\r\n\t</div>\r\n\r\n\t<dl>\r\n\t\t<dt></dt>\r\n\t\t<dd");

            WriteLiteral(" id=\"analytics-integration-messages\"");

            WriteLiteral(">\r\n");

            if (Model.Success)
            {
                WriteLiteral("\t\t\t\t<div");

                WriteLiteral(" class=\"message\"");

                WriteLiteral(">");

                Write(l("Text`Analytics`UpdateSuccess"));

                WriteLiteral("</div>\r\n");
            }

            WriteLiteral("\t\t</dd>\r\n\t</dl>\r\n</div>\r\n\r\n<script");

            WriteLiteral(" type=\"text/javascript\"");

            WriteLiteral(">\r\n\t// TODO This should probably live somewhere else\r\n\tAnalyticsIntegrationAdmin " +
                             "= (function ($) {\r\n\t\tfunction handleChange() { this.options.disableableFiel" +
                             "ds.prop(\"disabled\", !this.is" +
                             "Enabled()); }\r\n\r\n\t\tfunction handleSubmitSuccess(data) { this.options.form.repl" +
                             "aceWith(data); }\r\n\r\n\t\tfunction handleSubmit(e) {\r\n\t\t\tvar href = this.options.for" +
                             "m.data(this.isEnabled() ? \"enable-href\" : \"disable-href\");\r\n\t\t\t$.post(href, this.ge" +
                             "tFormData(), $.proxy(handleSubmitSuccess, this), 'html');\r\n\t\t\te.preventDefault();\r\n\t" +
                             "\t\te.stopImmediatePropagation();\r\n\t\t}\r\n\r\n\t\tfunction fadeMessage() {\r\n\t\t\tthis.optio" +
                             "ns.messages.children().fadeOut(1000, function () { $(this).remove(); });\r\n\t\t}\r\n\r\n\t\t" +
                             "function testSuccess(data) {\r\n\t\t\tthis.options.form.append(data);\r\n\t\t}\r\n\r\n\t\tfunct" +
                             "ion handleTest() {\r\n\t\t\tvar href = this.options.test_button.data(\"href\");\r\n\t\t\t$.get(" +
                             "href, this.getFormData(), $.proxy(testSuccess, this), 'html');\r\n\t\t}\r\n\r\n\t\tvar constru" +
                             "ctor " + "= function (options) {\r\n\t\t\tthis.options = options;\r\n\t\t\tthis.options.enabled.on(\"c" +
                             "hange\", $.proxy(handleChange, this)).trigger(\"change\");\r\n\t\t\tthis.options.submit.on" +
                             "(\"click\", $.proxy(handleSubmit, this));\r\n\t\t\tthis.options.form.on(\"change keydown\", $" +
                             ".proxy(fadeMessage, this));\r\n\t\t\tthis.options.test_button.on(\"click\", $.proxy(handleTe" +
                             "st, this));\r\n\t\t};\r\n\r\n\t\tconstructor.prototype.isEnabled = function () {\r\n\t\t\treturn t" +
                             "his.options.enabled.is(\":checked\");\r\n\t\t};\r\n\r\n\t\tconstructor.prototype.getFormData " +
                             "= function () {\r\n\t\t\treturn this.options.form.find(\":input\").serialize();\r\n\t\t};\r\n\r\n\t" +
                             "\treturn constructor;\r\n\t})(jQuery);\r\n\r\n\t$(function () {\r\n" +
                             "\r\n\t\tvar options = {\r\n\t\t\tform: $(\"#AnalyticsIntegrationAdmin\"),\r\n\t\t\tenabled: $(\"#" +
                             "analytics-enabled\"),\r\n\t\t\tdisableableFields: $(\"#analytics-url, #analytics-signing-k" +
                             "ey, #test_analytics\"),\r\n\t\t\tsubmit: $(\"#AnalyticsIntegrationAdmin button[type=submit" +
                             "]\"),\r\n\t\t\ttest_button: $(\"#test_analytics\"),\r\n\t\t\tmessages: $(\"#analytics-integratio" +
                             "n-messages\")\r\n\t\t};\r\n\r\n\t\tvar analyticsAdmin = new AnalyticsIntegrationAdmin(opt" +
                             "ions);\r\n\t});\r\n\r\n</script>");
        }

        #endregion
    }
}
