/*
 * Builds a date-picker filter control that shows the resolver's stored value, reports changes
 * under the resolver's name and adds a label when one is set.
 */
#region Imports


using ElviRa.Web.Controls;

#endregion

namespace ElviRa.Web.Filters.Renderers {
    /// <summary>
    /// Renders a date picker bound to the resolver by name.
    /// </summary>
    public class Date : BaseRenderer {
        public Date(IFilterMeta filterMeta, Configuration configuration) : base(filterMeta, configuration) {}

        public override IFilterControl CreateControl(IFilterResolver resolver, IScriptSite scriptsite, string changecode) {
            var value = resolver.LoadValue();
            // An empty stored value is turned into null so the picker starts blank.
            var picker = new DatePicker {Value = string.IsNullOrEmpty(value) ? null : value};
            picker.AddClass(GetCss(resolver));
            picker.Attributes.Add("_v1_updater", resolver.Name);
            picker.Attributes.Add("_focusKey", resolver.Name);
            // The change handler is hooked on every call; a null changecode falls back to the
            // default updater-and-postback script.
            picker.HookEvent("change", changecode ?? "V1.Widgets.Updater_OnChange(this);V1.Widgets.CustomAutoPostBack(this);");
            IFilterControl control = new FilterControl {Input = picker};
            if (Label != null) {
                control.Label = new V1Label {Text = Label + ": ", For = picker.ID};
            }
            return control;
        }
    }
}
