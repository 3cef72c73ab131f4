using ElviRa.Web.Controls;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets {
    /// <summary>
    /// Link that toggles a gadget's filter panel; the state lives in Settings, so this control only
    /// reads it and writes the opposite value through client script.
    /// </summary>
    public class FilterPlusMinusExpander: V1Container {
        private readonly string _gadgetID;

        public IExpanderSettings Settings { get; set; }

        /// <summary>
        /// Create an expander link
        /// </summary>
        /// <param name="gadgetID">used to save state, "expanded" property is saved in url param</param>
        /// <param name="settings">used to access the "expanded" url param</param>
        public FilterPlusMinusExpander(string gadgetID, IExpanderSettings settings) {
            _gadgetID = gadgetID;
            Settings = settings;
        }

        public bool IsExpanded {
            get {
                // A missing setting means expanded, so a gadget with no saved state opens with its
                // filter showing.
                if(Settings.IsExpanded == null)
                    return true;
                // bool.Parse accepts only "True"/"False" (any case, trimmed); any other stored
                // text throws here.
                return bool.Parse(Settings.IsExpanded);
            }
            set {
                Settings.IsExpanded = value.ToString();
            }
        }

        public override void Render(System.Web.UI.HtmlTextWriter writer) {
            V1Link link = new V1Link(IsExpanded ? "hide" : "show");
            link.Add(new V1Span("icon"));
            // The script is given !IsExpanded, so a click stores the opposite of the state just
            // rendered and then refreshes the gadget.
            Widget.HookEvent(link, "click", ScriptSite.FormatScript("V1.Gadgets.ChangeSettings(#, ['NewFilter','Expander','IsExpanded'], #);V1.Gadgets.Refresh(event);", _gadgetID, !IsExpanded));

            AddControl(link);

            base.Render(writer);
        }
    }
}
