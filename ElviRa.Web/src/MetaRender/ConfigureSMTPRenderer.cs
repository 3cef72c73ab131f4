/*
 * Renders the SMTP configuration form as a table of inputs built through base class helpers,
 * wrapped in a SystemConfig section titled SMTP Configuration. Below the inputs come save and
 * cancel buttons, a test recipient field, a message cell and a test button. The client
 * ConfigureSmtp script is registered with StableKey before anything is built, and every button
 * calls that script with the same key. Server connection fields (from address, host, port,
 * security, user name and password) are added only when the installation is not hosted.
 */
using System.Web.UI;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;
using ButtonClass = ElviRa.Web.Controls.ButtonClass.ButtonType;

namespace ElviRa.Web.MetaRender {
    public class ConfigureSMTPRenderer : ConfiguartionBaseRenderer<IConfigureSMTPController> {
        public ConfigureSMTPRenderer(string id) : base(id) {}

        protected override void InternalRender(HtmlTextWriter writer) {
            writer.WriteBreak();
            ScriptSite.RegisterScript("V1Next.Gadgets.ConfigureSmtp.Register(#)", StableKey);
            var table = new GridTable("smtpconfigure");

            AddEnabled(Controller.IsEnabledText, Controller.IsEnabled, table, "SmtpEnabled", "V1Next.Gadgets.{0}.EnabledChecked(this,event,#)");
            AddInput("SmtpFromName", Controller.FromNameText, Controller.FromName, table, Controller.FromNameRequiredText, null, null, V1NextFieldChangedFormat);
            AddInput("AlwaysSendFromSystem", Controller.AlwaysSendFromSystemText, Controller.AlwaysSendFromSystem, table);


            // Hosted installations show only the enabled flag, the from name and the
            // always-send-from-system option.
            if (!Controller.IsHosted) {
                // The from address input also receives the controller's regular expression and its
                // message text.
                AddInput("SmtpFromAddress", Controller.FromAddressText, Controller.FromAddress, table, null, Controller.FromAddressRegEx, Controller.FromAddressRegExText, V1NextFieldChangedFormat);
                AddInput("SmtpHostName", Controller.HostNameText, Controller.HostName, table, null, null, null, V1NextFieldChangedFormat);
                AddInput("SmtpHostPort", Controller.HostPortText, Controller.HostPort, table, Controller.HostPortRequiredText, V1NextFieldChangedFormat);
                AddInput("SmtpSecure", Controller.SecureText, Controller.Secure, table);
                AddInput("SmtpUserName", Controller.UserNameText, Controller.UserName, table, null, null, null, V1NextFieldChangedFormat);
                AddPassword(Controller.UserPasswordText, table, "SmtpUserPassword",  null, Controller.PasswordCompareText);
            }

            var submit = new FlexibleButton(Controller.SubmitText, ButtonClass.confirm) {
                 OnClick = Web.ScriptSite.FormatScript("V1Next.Gadgets.ConfigureSmtp.Save(#);", StableKey),
            };

            var cancel = new FlexibleButton(Controller.CancelText, ButtonClass.cancel) {
                 OnClick = Web.ScriptSite.FormatScript("V1Next.Gadgets.ConfigureSmtp.Cancel(#);", StableKey),
            };
            
            var test = new FlexibleButton(Controller.TestButtonText, ButtonClass.alt) {
                OnClick = Web.ScriptSite.FormatScript("V1Next.Gadgets.ConfigureSmtp.Test(#);", StableKey),
            };

            // Rows follow in this order: save, test recipient input, message, then test button.
            // The test controls therefore sit below save and cancel.
            GridRow saveRow = table.NewRowInDefaultBody();

            // The &nbsp; cell fills the first column, so the buttons land in the second column.
            saveRow.NewCell().AddControl("&nbsp;");

            GridCell saveCell = saveRow.NewCell();
            saveCell.AddControl(submit);
            saveCell.AddControl(cancel);

            // A null value leaves the test recipient input empty.
            AddInput("To", Controller.TestToText, null, table, null, null, null, V1NextFieldChangedFormat);

            GridRow testRow = table.NewRowInDefaultBody();
            testRow.NewCell().AddControl("&nbsp;");
            GridCell messageCell = testRow.NewCell("message");
            // The message cell's ID is derived from StableKey, e.g. key abc gives abc_message,
            // which keeps it distinct per gadget instance.
            messageCell.ID = StableKey + "_message";

            GridRow buttonRow = table.NewRowInDefaultBody();
            buttonRow.NewCell().AddControl("&nbsp;");
            buttonRow.NewCell().AddControl(test);

            var div = new V1Div("SystemConfig") { new V1Div("section") { new V1H1() { "SMTP Configuration" }, new V1Div("controls") { table } }
                                                      };
            
            div.Render(writer);
        }

        protected override string UniqueInputAttribute {
            get { return "_v1_smtp"; }
        }

        protected override string ScriptClass {
            get { return "ConfigureSmtp"; }
        }
    }
}
