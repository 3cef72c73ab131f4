/*
 * Renders a duration editor as a span holding a numeric text box for the amount, a range
 * validator, a unit drop-down and a hidden input carrying the whole duration string. The children
 * are built only when rendering starts, from Value, Minimum, Maximum, SupportedUnits and TabIndex
 * as they are at that moment. The span's _valueID, _unitID and _hiddenID attributes give client
 * script the child IDs. InitializeClientSideChangeCode is the hook that decides how client-side
 * change handling is wired, and LegacyDurationBox replaces the registered script with inline
 * onChange handlers.
 */
using System;
using System.Linq;
using System.Web.UI;
using ElviRa.Localization;

namespace ElviRa.Web.Controls
{
    public class DurationBox : V1Span
    {
        protected readonly IScriptSite _scriptsite;
        public Duration Value { get; set; }
        public int TabIndex { get; set; }
        public bool HasChanged { get; set; }

        /// <summary>
        /// The supported range of 0 to 999 bounds what Minimum and Maximum may be set to and also
        /// supplies their defaults.
        /// </summary>
        public const int MinimumSupportedValue = 0;
        public const int MaximumSupportedValue = 999;
        public const Duration.Unit AllSupportedUnits = Duration.Unit.Hour | Duration.Unit.Point | Duration.Unit.Day;
        private int _maximum;
        private int _minimum;

        public int Minimum
        {
            get { return _minimum; }
            set
            {
                if (value < 0) throw new ArgumentOutOfRangeException("value", value, string.Format("Minimum cannot be lower than {0}.", MinimumSupportedValue));
                _minimum = value;
            }
        }

        public int Maximum
        {
            get { return _maximum; }
            set
            {
                if (value > MaximumSupportedValue) throw new ArgumentOutOfRangeException("value", value, string.Format("Maximum cannot exceed {0}.", MaximumSupportedValue));
                _maximum = value;
            }
        }

        /// <summary>
        /// Defaults to every unit this control supports: Hour, Point and Day.
        /// </summary>
        public Duration.Unit SupportedUnits { get; set; } = AllSupportedUnits;

        public DurationBox(IScriptSite scriptsite)
        {
            _scriptsite = scriptsite;
            _maximum = MaximumSupportedValue;
            _minimum = MinimumSupportedValue;
        }

        /// <summary>
        /// HasChanged's class is added to the span's Class before that class is taken away, so it
        /// ends up on the text box and list instead of the span. Example: Class "wide" with
        /// HasChanged true gives css "wide notdefault" on both inner controls and leaves the span
        /// unclassed.
        /// </summary>
        private void BuildMe()
        {
            if (HasChanged) AddClass("notdefault");

            var css = Class;
            Class = null;

            V1TextBox valueBox = GetValueBox(css);
            V1DropDownList list = GetUnitsList(css);
            Forms.V1Hidden hidden = GetHiddenInput();

            InitializeClientSideChangeCode(valueBox, list);

            // Children go in this order: amount box, its validator, a non-breaking space, unit
            // list, hidden input.
            AddControl(valueBox, AttachFormatValidation(valueBox.ID), "&nbsp;", list, hidden);

            Attributes["_valueID"] = valueBox.ID;
            Attributes["_unitID"] = list.ID;
            Attributes["_hiddenID"] = HiddenID;

            if (Value != null) Attributes["value"] = Value.ToString();
        }

        /// <summary>
        /// Uses the same suffix scheme as the child builders; ValueID matches the ID that
        /// GetValueBox assigns.
        /// </summary>
        public string HiddenID { get { return ID + "_hidden"; } }

        public string ValueID { get { return ID + "_value"; } }

        protected virtual void InitializeClientSideChangeCode(V1TextBox valueBox, V1DropDownList list)
        {
            // Registers the client Register call, with the span's ID filling the # placeholder.
            _scriptsite.RegisterScript("V1Next.Gadgets.DurationBox.Register(#);", ID);
        }

        private V1TextBox GetValueBox(string cssClass)
        {
            var valueBox = new V1TextBox("durationtext") {ID = ID + "_value", TabIndex = TabIndex};
            valueBox.AddClass(cssClass);
            valueBox.AddClass("number");
            // Only the numeric amount goes in the text box; the unit is carried by the list.
            if (Value != null) valueBox.Value = Value.Amount.ToString();
            valueBox.Attributes.Add("_v1_dt", "Digits");
            return valueBox;
        }

        private V1DropDownList GetUnitsList(string cssClass)
        {
            var list = new V1DropDownList("durationlist") {ID = ID + "_list", TabIndex = TabIndex};
            list.AddClass(cssClass);

            // Enum values are kept when their flag is set in SupportedUnits and are mapped to
            // their names. Each name becomes both the item value and part of the localization key:
            // Hour gives the key "DurationUnits'Plural'Hour" and the value "Hour".
            var values = Enum.GetValues(typeof(Duration.Unit))
                .Cast<Duration.Unit>()
                .Where(unit => SupportedUnits.HasFlag(unit))
                .Select(value => Enum.GetName(typeof(Duration.Unit), value))
                .ToList();

            // With a single supported unit, for example SupportedUnits = Day, the list is marked
            // with the only-duration-unit class.
            if (values.Count == 1) list.AddClass("only-duration-unit");

            foreach (string value in values)
            {
                list.AddItem(new System.Web.UI.WebControls.ListItem(Global.Loc.Resolve("DurationUnits'Plural'" + value), value));
            }

            // This matches an item because the item values are the enum names.
            if (Value != null) list.SelectedValue = Value.Units.ToString();

            return list;
        }

        private Forms.V1Hidden GetHiddenInput()
        {
            var hidden = new Forms.V1Hidden { ID = HiddenID };
            if (Value != null) hidden.Value = Value.ToString();
            hidden.Attributes.Add("_v1_dt", "Duration");
            return hidden;
        }

        private IRenderable AttachFormatValidation(string idToValidate)
        {
            // The error text key embeds the current range: Minimum 0 and Maximum 999 resolve
            // "FormatError'InvalidNumber'Range'0'999". The same bounds go out as min and max
            // attributes for the client validation function.
            var validator = new DomValidators.CustomDomValidator(_scriptsite)
                                {
                                    ClientValidationFunction = "V1Next.Gadgets.DurationBox._DurationValidate",
                                    ControlToValidate = idToValidate,
                                    ErrorMessage = Global.Loc.Resolve(string.Format("FormatError'InvalidNumber'Range'{0}'{1}", Minimum, Maximum))
                                };
            validator.Attributes.Add("max", Maximum.ToString());
            validator.Attributes.Add("min", Minimum.ToString());
            return validator;
        }

        protected override void PreRenderBeginTag(HtmlTextWriter writer)
        {
            // Building here rather than in the constructor means property changes made after
            // construction are reflected in the output.
            BuildMe();
            base.PreRenderBeginTag(writer);
        }
    }

    /// <summary>
    /// Replaces the registered Register script with inline onChange handlers on the amount box and
    /// the unit list. Both handlers call _SetDurationValue with the span, box and list IDs, and
    /// this override does not call the base hook.
    /// </summary>
    public class LegacyDurationBox : DurationBox {

        public string ChangeCode { get; set; }

        public LegacyDurationBox(IScriptSite scriptsite) : base(scriptsite) {}

        protected override void InitializeClientSideChangeCode(V1TextBox valueBox, V1DropDownList list)
        {
            var onChangeHandler = string.Format("V1Next.Gadgets.DurationBox._SetDurationValue(event, '{0}','{1}','{2}');", ID, valueBox.ID, list.ID);

            valueBox.Attributes.Add("onChange", onChangeHandler);
            list.Attributes.Add("onChange", onChangeHandler);

            // When set, ChangeCode becomes the body of a function taking event, bound to the
            // span's durationValueChanged event.
            if(ChangeCode != null)
                _scriptsite.RegisterScript("$id(#).bind('durationValueChanged', new Function('event', #))", ID, ChangeCode);
        }
    }
}
