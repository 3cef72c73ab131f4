/*
 * Renders a duration filter as a LegacyDurationBox bounded by the configured minimum, maximum and
 * allowed units. The limits default to 0 through 999 with Unit.Allowed and are copied once at
 * construction.
 */
#region Imports

using ElviRa.Web.Controls;

#endregion

namespace ElviRa.Web.Filters.Renderers {
    public class Duration : BaseRenderer {
        public class Configuration : BaseRenderer.Configuration {
            public int MinimumValue { get; set; }
            public int MaximumValue { get; set; } = 999;
            public ElviRa.Duration.Unit SupportedUnits { get; set; } = ElviRa.Duration.Unit.Allowed;
        }

        public int Max { get; }
        public int Min { get; }
        public ElviRa.Duration.Unit SupportedUnits { get; }

        public Duration(IFilterMeta filterMeta, Configuration configuration) : base(filterMeta, configuration) {
            Min = configuration.MinimumValue;
            Max = configuration.MaximumValue;
            SupportedUnits = configuration.SupportedUnits;
        }

        /// <summary>
        /// No Visible or Disabled check is made here, so a box is always produced.
        /// </summary>
        public override IFilterControl CreateControl(IFilterResolver resolver, IScriptSite scriptsite, string changecode) {
            ElviRa.Duration duration;
            // The parse result is ignored, so an empty or unreadable stored value leaves the box
            // with whatever TryParse put in duration.
            ElviRa.Duration.TryParse(resolver.LoadValue(), out duration);
            // Unlike the drop-down and checkbox, the change script is always attached, whatever
            // the AutoPostBack setting.
            var textbox = new LegacyDurationBox(scriptsite) {
                                                         Value = duration,
                                                         Class = GetCss(resolver),
                                                         ChangeCode = changecode ?? "V1.Widgets.Updater_OnChange(this);V1.Widgets.CustomAutoPostBack(this);",
                                                         Minimum = Min,
                                                         Maximum = Max,
                                                         SupportedUnits = SupportedUnits,
                                                     };
            textbox.Attributes.Add("_v1_updater", resolver.Name);
            textbox.Attributes.Add("_focusKey", resolver.Name);
            IFilterControl control = new FilterControl {Input = textbox};
            if (Label != null) {
                control.Label = new V1Label {Text = Label + ": ", For = textbox.ID};
            }

            return control;
        }
    }
}
