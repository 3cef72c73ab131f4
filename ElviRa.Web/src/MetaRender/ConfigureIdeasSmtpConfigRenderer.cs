/*
 * Renders the ideas email sender settings form: a sender-name box capped at 36 characters, a
 * notifications checkbox, and reset and save buttons in a nested table, inside a fieldset titled
 * by the controller's legend. Both input IDs are registered with the client script and passed
 * again to the save call, while reset gets only StableKey; save starts disabled and reset follows
 * IsResetEnabled.
 */
using System.Web.UI;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;

namespace ElviRa.Web.MetaRender {
    public class ConfigureIdeasSmtpConfigRenderer : BaseRefreshableRenderer<IConfigureIdeasSmtpConfigController> {
        public ConfigureIdeasSmtpConfigRenderer(string id) : base(id) {
        }

        protected override void InternalRender(HtmlTextWriter writer) {
            var fromNameBox = new V1TextBox("text") { Value = Controller.FromName, MaxLength = 36 };

            // The checkbox is built with ScriptSite, unlike the text box, and starts checked when
            // notifications are enabled on the controller.
            var notificationCheckBox = new V1CheckBox(ScriptSite) { Checked = Controller.NotificationsEnabled };

            ScriptSite.RegisterScript(
                "V1Next.Gadgets.ConfigureInnovations.RegisterSmtpConfig(#,#)",
                fromNameBox.ID,
                notificationCheckBox.ID);

            FluffyButton resetButton = new FlexibleButton(Controller.ResetButtonText, ButtonClass.ButtonType.reset);
            resetButton.OnClick = Web.ScriptSite.FormatScript("V1Next.Gadgets.ConfigureInnovations.ResetSmtpConfig(#)", StableKey);
            resetButton.Enabled = Controller.IsResetEnabled;

            FluffyButton saveButton = new FlexibleButton(Controller.SaveButtonText, ButtonClass.ButtonType.confirm);
            // The three # line up with StableKey, the name box ID and the checkbox ID, in that
            // order.
            saveButton.OnClick = Web.ScriptSite.FormatScript("V1Next.Gadgets.ConfigureInnovations.SaveSmtpConfig(#,#,#)",
                StableKey, fromNameBox.ID, notificationCheckBox.ID);
            saveButton.Enabled = false;

            var smtpTable = new GridTable("form");

            var fromNameRow = smtpTable.NewRowInDefaultBody();
            fromNameRow.NewCell("form-left").Add(Controller.FromNameLabelText);
            fromNameRow.NewCell("form-right").Add(fromNameBox);

            var enableCheckBoxRow = smtpTable.NewRowInDefaultBody();
            enableCheckBoxRow.NewCell("form-left").Add(Controller.EnableNotificationText);
            enableCheckBoxRow.NewCell("form-left").Add(notificationCheckBox);

            var buttonRow = smtpTable.NewRowInDefaultBody();
            buttonRow.NewCell("form-left").Add(new V1Container());
            buttonRow.NewCell("form-right").Add(BuildButtonTable(resetButton, saveButton));

            V1Fieldset fieldset = new V1Fieldset { smtpTable };
            fieldset.Legend.Text = Controller.LegendText;
            fieldset.Render(writer);
        }

        /// <summary>
        /// Puts reset before save in one row of button-container cells; the result is nested in the
        /// right cell of the last form row.
        /// </summary>
        private GridTable BuildButtonTable(FluffyButton resetButton, FluffyButton saveButton) {
            var buttonsTable = new GridTable();
            var buttonsRow = buttonsTable.NewRowInDefaultBody();
            buttonsRow.NewCell("button-container").Add(resetButton);
            buttonsRow.NewCell("button-container").Add(saveButton);
            return buttonsTable;
        }
    }
}
