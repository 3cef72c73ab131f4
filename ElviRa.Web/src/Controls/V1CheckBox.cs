/*
 * Renders a checkbox input and, when Text is set, a label for it, and registers the input's ID
 * with the client checkbox script. The control's own attributes are copied onto the input. Click
 * code from either an onclick attribute or ClickHandler is placed in a clickhandler attribute
 * instead of onclick.
 */
using System.Web.UI;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Controls {
    public class V1CheckBox : V1Container {

        private readonly IScriptSite _scriptsite;

        public V1CheckBox(IScriptSite scriptsite)
        {
            _scriptsite = scriptsite;
            // Checkboxes start enabled.
            Enabled = true;
        }

        public override void Render(HtmlTextWriter writer) {
            _scriptsite.Uses("JALVERIA.Html.Checkbox");

            var myid = ID;
            // Adds the ID to the V1Checkboxes array, with the Register call as its template.
            _scriptsite.RegisterArray("V1Checkboxes", myid, "JALVERIA.Html.Checkbox.Register(#)");

            V1Element checkbox = new V1Element(HtmlTextWriterTag.Input) {ID = myid, TabIndex = TabIndex};
            checkbox.Attributes.Add("type", "checkbox");
            checkbox.Attributes.Add("name", myid);

            if (Checked) checkbox.Attributes.Add("checked", "checked");
            if (!Enabled) checkbox.Attributes.Add("disabled", "disabled");
            // The onclick attribute is moved, not copied: removing it here keeps the later copy
            // loop from writing it as onclick too, and it stays removed for later renders.
            if (Attributes["onclick"] != null)
            {
                checkbox.Attributes.Add("clickhandler", Attributes["onclick"]);
                Attributes.Remove("onclick");
            }

            if (ClickHandler.HasValue()) checkbox.Attributes.Add("clickhandler", ClickHandler);

            foreach (string attribute in Attributes.Keys) checkbox.Attributes.Add(attribute, Attributes[attribute]);
            checkbox.Render(writer);

            if (!string.IsNullOrEmpty(Text))
            {
                // For ties the label to the input's ID, which is also the input's form name.
                V1Label label = new V1Label { For = myid, Text = Text };
                label.Render(writer);
            }
        }

        public bool Enabled { get; set; }

        // ReSharper disable once InconsistentNaming
        public int TabIndex { get; set; }

        public bool Checked { get; set; }

        public string Text { get; set; }

        // ReSharper disable once InconsistentNaming
        public string ClickHandler { get; set; }
    }
}
