/*
 * Renders a fieldset form with a checkbox for whether new items start in a pending initial status,
 * and a save button. The checkbox is registered with a client script, and the button's click
 * script gets both StableKey and the checkbox's ID, which ties the two together on the client. All
 * visible text comes from the controller.
 */
using System.Web.UI;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;

namespace ElviRa.Web.MetaRender
{
    public class ConfigureIdeasSecurityRenderer : BaseRefreshableRenderer<IConfigureIdeasSecurityController>
    {
        public ConfigureIdeasSecurityRenderer(string id) : base(id)
        {}

        protected override void InternalRender(HtmlTextWriter writer)
        {
            // The checkbox is built first because its generated ID is needed by both the
            // registration script and the button's click script.
            var pendingView = new V1CheckBox(this.ScriptSite)
            {
                Checked = Controller.IsPendingInitialStatus
            };
            ScriptSite.RegisterScript("V1Next.Gadgets.ConfigureInnovations.RegisterSecurityConfig(#)", pendingView.ID);

            // The button is rendered disabled, and nothing in this method enables it.
            var saveButton = new FlexibleButton(Controller.SaveButtonText, ButtonClass.ButtonType.confirm)
            {
                OnClick = ElviRa.Web.ScriptSite.FormatScript("V1Next.Gadgets.ConfigureInnovations.SetInitialStatusPending(#,#)", StableKey, pendingView.ID),
                Enabled = false
            };

            var grid = new GridTable("form");
            var optionalView = new V1Span("description"){Controller.OptionalHeading};
            var row = grid.NewRowInDefaultBody();
            row.NewCell("security-form-left").Add(Controller.InitialStatusText);
            row.NewCell("security-form-right").Add(pendingView);

            var noteView = new V1Span("note"){Controller.NoteText};
            var row2 = grid.NewRowInDefaultBody();
            // An empty container fills the left cell so the save button sits in the right column,
            // under the checkbox.
            row2.NewCell("security-form-left").Add(new V1Container());
            row2.NewCell("security-form-right").Add(saveButton);

            // The order of the collection initializer sets the render order: heading, then grid,
            // then note.
            var fieldset = new V1Fieldset { optionalView, grid, noteView };
            fieldset.Legend.Text = Controller.LegendText;
            fieldset.Render(writer);
        }
    }
}
