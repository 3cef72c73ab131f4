namespace ASP {
    using System;
    using ElviRa.Web.Models;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/RegressionPlanning/_regressionPlanningForm.cshtml")]
    public class _Views_RegressionPlanning__regressionPlanningForm_cshtml : ElviRa.Web.Views.RazorViewPage<ElviRa.Web.Models.PlanEditingModel> {

#line hidden
        public _Views_RegressionPlanning__regressionPlanningForm_cshtml() {
        }
        public override void Execute() {
WriteLiteral("<form");

WriteAttribute("action", Tuple.Create(" action=\"", 32), Tuple.Create("\"", 59)
, Tuple.Create(Tuple.Create("", 41), Tuple.Create<System.Object, System.Int32>(Model.UpdateURL
, 41), false)
);

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"mvc-titlebar header\"");

WriteLiteral(">\r\n\t\t<h3");

WriteLiteral(" class=\"plan-title\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

      Write(Html.Raw(Model.GetIconMarkup()));

WriteLiteral("\r\n");

         if (Model.Name.IsVisible) {

WriteLiteral("\t\t\t\t<input");

WriteLiteral(" type=\"text\"");

WriteAttribute("id", Tuple.Create(" id=\"", 223), Tuple.Create("\"", 255)
, Tuple.Create(Tuple.Create("", 228), Tuple.Create<System.Object, System.Int32>(Model.Name.AttributeName
, 228), false)
);

WriteAttribute("name", Tuple.Create(" name=\"", 256), Tuple.Create("\"", 290)
, Tuple.Create(Tuple.Create("", 263), Tuple.Create<System.Object, System.Int32>(Model.Name.AttributeName
, 263), false)
);

WriteAttribute("value", Tuple.Create(" value=\"", 291), Tuple.Create("\"", 318)
, Tuple.Create(Tuple.Create("", 299), Tuple.Create<System.Object, System.Int32>(Model.Name.Value
, 299), false)
);

WriteLiteral(" data-rule-required=\'");

                                                           Write(Model.Name.IsRequired ? "true" : null);

WriteLiteral("\'");

WriteLiteral(" data-msg-required=\"");

                                                                                                Write(Model.Name.RequiredMessage);

WriteLiteral("\"");

WriteAttribute("placeholder", Tuple.Create(" placeholder=\"", 427), Tuple.Create("\"", 466)
, Tuple.Create(Tuple.Create("", 441), Tuple.Create<System.Object, System.Int32>(l("Enter a title... ")
, 441), false)
);

WriteLiteral(">\r\n");

                  if (Model.Name.IsRequired) {

WriteLiteral("\t\t\t\t\t<span");

WriteLiteral(" class=\"required-indicator\"");

WriteLiteral(">*</span>\r\n");

                  }
              }

WriteLiteral("\r\n\t\t</h3>\r\n\t\t<ul>\r\n\t\t\t<li><a");

WriteLiteral(" class=\"inline-btn confirm-btn\"");

WriteLiteral(" href=\"#\"");

WriteLiteral(" type=\"submit\"");

WriteLiteral(" id=\"ok-button\"");

WriteLiteral(" name=\"Submit\"");

WriteLiteral(">");

                                                                              Write(l("Link`Save"));

WriteLiteral("</a></li>\r\n\t\t\t<li><a");

WriteLiteral(" class=\"inline-btn cancel-btn\"");

WriteAttribute("href", Tuple.Create(" href=\"", 749), Tuple.Create("\"", 774)
, Tuple.Create(Tuple.Create("", 756), Tuple.Create<System.Object, System.Int32>(Model.CancelUrl
, 756), false)
);

WriteLiteral(" target=\"#content-container\"");

WriteLiteral(">");

                                                                                      Write(l("Link`Cancel"));

WriteLiteral("</a></li>\r\n\t\t</ul>\r\n\r\n\t</div>\r\n\r\n\t<p");

WriteLiteral(" class=\"clear-right\"");

WriteLiteral(">\r\n");

         if (Model.Description.IsVisible) {

WriteLiteral("\t\t\t<textarea");

WriteAttribute("id", Tuple.Create(" id=\"", 936), Tuple.Create("\"", 970)
, Tuple.Create(Tuple.Create("", 941), Tuple.Create<System.Object, System.Int32>(Model.Description.ClientID
, 941), false)
);

WriteAttribute("name", Tuple.Create(" name=\"", 971), Tuple.Create("\"", 1012)
, Tuple.Create(Tuple.Create("", 978), Tuple.Create<System.Object, System.Int32>(Model.Description.AttributeName
, 978), false)
);

WriteLiteral(" data-rule-required=\'");

                                                                   Write(Model.Description.IsRequired ? "true" : null);

WriteLiteral("\'");

WriteLiteral(" data-msg-required=\"");

                                                                                                         Write(Model.Description.RequiredMessage);

WriteLiteral("\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

          Write(Model.Description.Value);

WriteLiteral("\r\n\t\t\t</textarea>\r\n");

         }

WriteLiteral("\r\n\t</p>\r\n\r\n\t<div");

WriteLiteral(" class=\"more-details\"");

WriteLiteral(">\r\n");

      Controls.RenderText(Model.Number);
      Controls.RenderPickList(Model.Owner);
      Controls.RenderPickList(Model.Project);
      Controls.RenderEditText(Model.Reference);

WriteLiteral("\r\n\t</div>\r\n</form>\r\n");

        }
    }
}
