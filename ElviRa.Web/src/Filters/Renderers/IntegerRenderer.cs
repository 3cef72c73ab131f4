/*
 * Builds the input control for an integer filter. A text box is tagged with updater, entity and
 * property attributes and carries the resolver's loaded value, original value and default. It is
 * wrapped in one container with client-side content, required and range validators. The
 * constructor copies the configuration into fields once, and CreateControl reads those fields on
 * each call. The change script and the validation script are registered on the script site passed
 * in, and the result is a FilterControl with an optional label.
 */
using System;
using ElviRa.Web.Controls;
using ElviRa.Web.DomValidators;

namespace ElviRa.Web.Filters.Renderers
{
    public class IntegerRenderer : BaseRenderer
    {
        /// <summary>
        /// Hides the base Configuration with `new` and adds the entity and range settings. Minimum
        /// and Maximum are ints, so when they are not set both range bounds become 0.
        /// </summary>
        public new class Configuration : BaseRenderer.Configuration
        {
            public string EntityID { get; set; }
            public string PropertyName { get; set; }
            public string EntityType { get; set; }
            public int Minimum { get; set; }
            public int Maximum { get; set; }
        }

        private readonly string _entityID;
        private readonly string _propertyName;
        private readonly string _entityType;
        private int _minimum;
        private int _maximum;

        public IntegerRenderer(IFilterMeta filterMeta, Configuration configuration)
            : base(filterMeta, configuration)
        {
            _entityID = configuration.EntityID;
            _propertyName = configuration.PropertyName;
            _entityType = configuration.EntityType;
            _minimum = configuration.Minimum;
            _maximum = configuration.Maximum;
        }

        public override IFilterControl CreateControl(IFilterResolver resolver, IScriptSite scriptsite, string changecode)
        {
            var inputControl = new V1TextBox();
            inputControl.AddClass(GetCss(resolver));
            inputControl.Attributes.Add("_v1_updater", resolver.Name);
            inputControl.Attributes.Add("_v1_dt", "Digits");
            inputControl.Attributes.Add("Entity", _entityID);
            inputControl.Attributes.Add("propertyName", _propertyName);
            inputControl.Attributes.Add("entityType", _entityType);

            // A null changecode falls back to the default script, which runs the updater and then
            // the custom auto-postback. Any script the caller supplies replaces both calls.
            inputControl.HookEvent("change", changecode ?? "V1.Widgets.Updater_OnChange(this);V1.Widgets.CustomAutoPostBack(this);");

            var value = resolver.LoadValue();

            // The same loaded value is written to both "value" and "_v1_original", so the control
            // starts with its current and original values equal.
            inputControl.Attributes.Add("value", value);
            inputControl.Attributes.Add("_v1_original", value);
            inputControl.Attributes.Add("_v1_default", resolver.LoadDefaultValue());

            // Registers the validation script on the same script site that each validator below is
            // constructed with.
            scriptsite.Uses("V1.Html.Validate");
            // Every validator points at inputControl.ID, so the text box and its validators travel
            // together in one container. The range message key is built from the bounds; for
            // example, Minimum 1 and Maximum 10 resolve "FormatError'Range'1'10".
            var input = new V1Container
                {
                    inputControl,
                    new ContentDomValidator(scriptsite)
                        {
                            ErrorMessage = Global.Loc.Resolve("FormatError'InvalidNumber"),
                            ControlToValidate = inputControl.ID
                        },
                    new RequiredDomValidator(scriptsite)
                        {
                            ErrorMessage = Global.Loc.Resolve("IsRequired'" + Label),
                            ControlToValidate = inputControl.ID
                        },
                    new RangeDomValidator(scriptsite)
                        {
                            ErrorMessage = Global.Loc.Resolve(String.Format("FormatError'Range'{0}'{1}", _minimum, _maximum)),
                            ControlToValidate = inputControl.ID,
                            MinimumValue = _minimum.ToString(),
                            MaximumValue = _maximum.ToString()
                        }
                };

            var c = new FilterControl { Input = input };

            // With a null Label the control has no label, and the input is returned alone.
            if (Label != null)
            {
                c.Label = new V1Label { Text = Label + ": ", For = inputControl.ID };
            }

            return c;
        }
    }
}
