/*
 * Builds a duration editor and its read-only, export and text forms for a Duration attribute. All
 * of them read the value through GetDurationValue, which replaces a missing or too-small value
 * with the virtual MinimumValue. NonZeroDurationBoxControlBuilder raises that minimum to one hour.
 * The editable path builds a DurationBox whose minimum comes from the same property, then
 * registers the box's hidden ID with the updater site against the attribute token. Read-only
 * display and both export methods return the same localized string.
 */
using static ElviRa.DB;
using ElviRa.Web.Controls;
using ElviRa.Web.DomValidators;
using ElviRa.Web.Util;

namespace ElviRa.Web.ControlManager.Controls
{
    public class DurationBoxControlBuilder : IControlBuilder
    {
        private readonly IScriptSite _scriptSite;
        private readonly IUpdaterSite _updaterSite;

        private readonly ILocalizer _localizer;

        public DurationBoxControlBuilder(IScriptSite scriptSite, IUpdaterSite updaterSite, ILocalizer localizer)
        {
            _scriptSite = scriptSite;
            _updaterSite = updaterSite;
            _localizer = localizer;
        }

        public V1ControlRenderer GetRenderableControl(ControlInfo info)
        {
            return (IsEditable(info)) ? CreateEditableControl(info) : CreateReadOnlyControl(info);
        }

        private V1ControlRenderer CreateEditableControl(ControlInfo info)
        {
            // Minimum is set from MinimumValue.Days, the same day count that GetDurationValue
            // compares against.
            DurationBox colorPicker = new DurationBox(_scriptSite)
                               {
                                   Class = "duration",
                                   Minimum = MinimumValue.Days,
                                   Value = GetDurationValue(info),
                                   TabIndex = 50
                               };
            // The original value comes from GetDurationValue, so a missing stored value is
            // recorded as the minimum's string form.
            colorPicker.Attributes.Add("originalvalue", colorPicker.Value.ToString());
            // The updater binds to the hidden ID, which carries the submitted value, not the
            // visible box.
            _updaterSite.RegisterUpdater(colorPicker.HiddenID, info.AttributeDefinition.Token);
            return colorPicker;
        }

        /// <summary>
        /// A null value, or one below the minimum, is shown as the minimum. For example, the
        /// non-zero subclass shows 0 days as 1 hour.
        /// </summary>
        private Duration GetDurationValue(ControlInfo info)
        {
            object value = info.GetAttributeValue();
            // The cast throws if a non-null value is not a Duration.
            if (value != Null && ((Duration)value).Days >= MinimumValue.Days)
            {
                return (Duration) value;
            }
            // Each read of MinimumValue runs the getter, which constructs a new Duration.
            return MinimumValue;
        }

        /// <summary>
        /// The default minimum is an empty Duration; subclasses override this to raise it.
        /// </summary>
        protected virtual Duration MinimumValue
        {
            get { return new Duration(); }
        }

        private V1ControlRenderer CreateReadOnlyControl(ControlInfo info)
        {
            // The read-only view shows the same localized text that GetExportText returns.
            return new V1Container { GetText(info) };
        }

        public string GetExportText(ControlInfo info)
        {
            return GetText(info);
        }

        public object GetExportData(ControlInfo info)
        {
            // Export data is the same localized string as the export text, not a Duration object.
            return GetText(info);
        }

        private string GetText(ControlInfo info)
        {
            Duration duration = GetDurationValue(info);
            // Because the value passes through GetDurationValue, a missing value appears as the
            // minimum's localized text, never as an empty string.
            return duration.ToLocalizedString(_localizer);
        }

        public AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo)
        {
            return AttributeSelection.Empty;
        }

        public bool IsEditable(ControlInfo info)
        {
            // Both conditions must hold: the control info allows editing and Helper.IsReadOnly
            // reports the asset as not read-only.
            return info.IsEditable && !Helper.IsReadOnly(info.Asset);
        }
    }


    /// <summary>
    /// Changes only the minimum. Display, export and the editor's lower bound all pick it up
    /// through MinimumValue.
    /// </summary>
    public class NonZeroDurationBoxControlBuilder : DurationBoxControlBuilder
    {
        public NonZeroDurationBoxControlBuilder(IScriptSite scriptSite, IUpdaterSite updaterSite, ILocalizer localizer)
            : base(scriptSite, updaterSite, localizer)
        {}

        protected override Duration MinimumValue
        {
            // Serves both as the DurationBox minimum and as the fallback value for a missing or
            // smaller duration.
            get { return new Duration(1, Duration.Unit.Hours); }
        }
    }
}
