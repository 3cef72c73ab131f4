/*
 * Renders the form for editing the ideas confirmation email: a subject box and two multi-line
 * boxes filled from the controller, fixed text rows between them, and reset and save buttons, all
 * inside a fieldset titled by the controller's legend. The three input IDs are registered with the
 * client script first and are passed again into the save call, so the client call receives the
 * same IDs; the reset call gets only StableKey.
 */
using System.Web.UI;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;

namespace ElviRa.Web.MetaRender
{
    public class ConfigureIdeasConfirmationEmailRenderer : BaseRefreshableRenderer<IConfigureIdeasConfirmationEmailController>
    {
        public ConfigureIdeasConfirmationEmailRenderer(string id)
            : base(id)
        {
        }

        protected override void InternalRender(HtmlTextWriter writer)
        {
            // Subject is capped at 72 characters by the box's MaxLength; Top and Bottom fill the
            // introduction and closing areas.
            var subjectBox = new V1TextBox("text") { Value = Controller.Subject, MaxLength = 72 };

            var introductionBox = new V1Textarea("longtext") { Text = Controller.Top };
 
            var closingBox = new V1Textarea("longtext") { Text = Controller.Bottom };

            ScriptSite.RegisterScript(
                "V1Next.Gadgets.ConfigureInnovations.RegisterEmail(#,#,#);",
                subjectBox.ID,
                introductionBox.ID,
                closingBox.ID);

            FluffyButton resetButton = new FlexibleButton(Controller.ResetButtonText, ButtonClass.ButtonType.reset);
            // The single # takes StableKey; in the save call below, the four # line up with
            // StableKey and the three box IDs in that order, so reordering the arguments changes
            // which box the client reads for each part.
            resetButton.OnClick = Web.ScriptSite.FormatScript("V1Next.Gadgets.ConfigureInnovations.ResetConfirmationEmail(#);", StableKey);
            resetButton.Enabled = Controller.IsResetButtonEnabled;

            FluffyButton saveButton = new FlexibleButton(Controller.SaveButtonText, ButtonClass.ButtonType.confirm);
            saveButton.OnClick = Web.ScriptSite.FormatScript("V1Next.Gadgets.ConfigureInnovations.SaveConfirmationEmail(#,#,#,#);", StableKey, subjectBox.ID,
                introductionBox.ID, closingBox.ID);
            // Save always starts disabled here, while reset follows the controller's
            // IsResetButtonEnabled flag.
            saveButton.Enabled = false;

            var emailTable = new GridTable("form");

            var subjectRow = emailTable.NewRowInDefaultBody();
            subjectRow.NewCell("form-left").Add(Controller.SubjectLabelText);
            subjectRow.NewCell("form-right").Add(subjectBox);

            var introductionRow = emailTable.NewRowInDefaultBody();
            // Rows with an empty container on the left show read-only controller text on the
            // right, keeping it in line with the input column; the confirmation URL text sits
            // between the introduction and closing boxes.
            introductionRow.NewCell("form-left").Add(new V1Container());
            introductionRow.NewCell("form-right").Add(Controller.IntroductionPrefixText);

            var introductionRow2 = emailTable.NewRowInDefaultBody();
            introductionRow2.NewCell("form-left").Add(Controller.IntroductionLabelText);
            introductionRow2.NewCell("form-right").Add(introductionBox);

            var confirmationRow = emailTable.NewRowInDefaultBody();
            confirmationRow.NewCell("form-left").Add(new V1Container());
            confirmationRow.NewCell("form-right").Add(Controller.ConfirmationUrlText);

            var closingRow = emailTable.NewRowInDefaultBody();
            closingRow.NewCell("form-left").Add(Controller.ClosingLabelText);
            closingRow.NewCell("form-right").Add(closingBox);

            // Add buttons to the very bottom of the group of gridtables.
            var buttonsTable = new GridTable();
            var buttonsRow = buttonsTable.NewRowInDefaultBody();
            buttonsRow.NewCell("button-container").Add(resetButton);
            buttonsRow.NewCell("button-container").Add(saveButton);
            // Stick the button table in the form table.
            var buttonsForTableRow = emailTable.NewRowInDefaultBody();
            buttonsForTableRow.NewCell("form-left").Add(new V1Container());
            buttonsForTableRow.NewCell("form-right").Add(buttonsTable);

            V1Fieldset fieldset = new V1Fieldset { emailTable };
            fieldset.Legend.Text = Controller.LegendText;
            fieldset.Render(writer);
        }
    }
}
