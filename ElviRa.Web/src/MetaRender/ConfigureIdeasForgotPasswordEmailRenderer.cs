/*
 * Renders the form for editing the ideas forgot-password email, with the same layout as the
 * confirmation email form: subject box, introduction and closing areas, read-only text rows, and
 * reset and save buttons in a fieldset titled by the controller's legend. The box IDs go to the
 * client once through RegisterEmail and again through the save call, while reset gets only
 * StableKey.
 */
using System.Web.UI;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;

namespace ElviRa.Web.MetaRender
{
    public class ConfigureIdeasForgotPasswordEmailRenderer : BaseRefreshableRenderer<IConfigureIdeasForgotPasswordEmailController>
    {
        public ConfigureIdeasForgotPasswordEmailRenderer(string id)
            : base(id)
        {
        }

        protected override void InternalRender(HtmlTextWriter writer)
        {
            // MaxLength keeps the subject at 72 characters or fewer; Top and Bottom supply the
            // starting text of the two areas.
            var subjectBox = new V1TextBox("text") { Value = Controller.Subject, MaxLength = 72 };

            var introductionBox = new V1Textarea("longtext") { Text = Controller.Top };

            var closingBox = new V1Textarea("longtext") { Text = Controller.Bottom };

            ScriptSite.RegisterScript(
                "V1Next.Gadgets.ConfigureInnovations.RegisterEmail(#,#,#);",
                subjectBox.ID,
                introductionBox.ID,
                closingBox.ID);

            FluffyButton resetButton = new FlexibleButton(Controller.ResetButtonText, ButtonClass.ButtonType.reset);
            // These calls target the forgot-password handlers; the save call's four # take
            // StableKey, subject, introduction and closing box IDs in that order.
            resetButton.OnClick = Web.ScriptSite.FormatScript("V1Next.Gadgets.ConfigureInnovations.ResetForgotPasswordEmail(#);", StableKey);
            resetButton.Enabled = Controller.IsResetButtonEnabled;

            FluffyButton saveButton = new FlexibleButton(Controller.SaveButtonText, ButtonClass.ButtonType.confirm);
            saveButton.OnClick = Web.ScriptSite.FormatScript("V1Next.Gadgets.ConfigureInnovations.SaveForgotPasswordEmail(#,#,#,#);",
                StableKey, subjectBox.ID, introductionBox.ID, closingBox.ID);
            // Save always starts disabled; reset is enabled only when the controller allows it.
            saveButton.Enabled = false;

            var emailTable = new GridTable("form");

            var subjectRow = emailTable.NewRowInDefaultBody();
            subjectRow.NewCell("form-left").Add(Controller.SubjectLabelText);
            subjectRow.NewCell("form-right").Add(subjectBox);

            var introductionRow = emailTable.NewRowInDefaultBody();
            introductionRow.NewCell("form-left").Add(new V1Container());
            introductionRow.NewCell("form-right").Add(Controller.IntroductionPrefixText);

            var introductionRow2 = emailTable.NewRowInDefaultBody();
            introductionRow2.NewCell("form-left").Add(Controller.IntroductionLabelText);
            introductionRow2.NewCell("form-right").Add(introductionBox);

            var confirmationRow = emailTable.NewRowInDefaultBody();
            confirmationRow.NewCell("form-left").Add(new V1Container());
            // Here the row between introduction and closing shows ForgotPasswordUrlText, beside an
            // empty left cell.
            confirmationRow.NewCell("form-right").Add(Controller.ForgotPasswordUrlText);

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
