/*
 * Renders a boolean filter as a checkbox and translates between the checked state and the
 * resolver's stored string. Checkbox stores "true" or "false". ShowClosedAndActiveCheckbox instead
 * stores asset state numbers: checked means the closed and active numbers, and unchecked means the
 * active number alone.
 */
using System;
using System.Linq;
using V1 = ElviRa.Duration;
using ElviRa.Web.Controls;
using ElviRa.Web.Predicates;


namespace ElviRa.Web.Filters.Renderers {
    public class Checkbox : BaseRenderer, IClientDirectSelectionFilter, ICheckbox{

        private readonly string DisabledPredicateName;
        private readonly string VisiblePredicateName;

        public Checkbox( IFilterMeta filterMeta, Configuration configuration ) : base( filterMeta, configuration ) {
            DisabledPredicateName = configuration.DisabledPredicateName;
            VisiblePredicateName = configuration.VisiblePredicateName;
        }

        public override bool Disabled {
            get { return DisabledPredicateName != null && Predicate.EvaluateToken( DisabledPredicateName ); }
        }

        /// <summary>
        /// Unlike the drop-downs, there is no licensing check; only the optional visible predicate
        /// decides.
        /// </summary>
        public override bool Visible {
            get { return VisiblePredicateName == null || Predicate.EvaluateToken( VisiblePredicateName ); }
        }

        /// <summary>
        /// A hidden checkbox resets the stored value to the default and produces no control.
        /// </summary>
        public override IFilterControl CreateControl( IFilterResolver resolver, IScriptSite scriptsite, string changecode ) {
            if ( !Visible ) {
                resolver.SaveValue( resolver.LoadDefaultValue() );
                return null;
            }

            var theBox = new V1CheckBox( scriptsite ) {
                Checked = ParseValue( resolver.LoadValue() ),
                Class = GetCss( resolver ),
                Enabled = !Disabled
            };
            theBox.Attributes.Add( "_v1_updater", resolver.Name );
            theBox.Attributes.Add( "_focusKey", resolver.Name );
            // The click handler is attached only with AutoPostBack, and a caller-supplied
            // changecode replaces the default script.
            if ( AutoPostBack ) theBox.ClickHandler = changecode ?? "V1.Widgets.Updater_OnChange(this);V1.Widgets.CustomAutoPostBack(this);";
            // InputFirstLabelControl renders the box before its label, and the label text gets no
            // trailing colon.
            IFilterControl control = new InputFirstLabelControl {Input = theBox};

            if ( Label != null ) control.Label = new V1Label {Text = Label, For = theBox.ID};

            return control;
        }

        /// <summary>
        /// Parsing goes through DB.Bit, so the stored string is read by its rules rather than
        /// compared with "true".
        /// </summary>
        public virtual bool ParseValue( string value ) {
            return new DB.Bit(value).ToBoolean();
        }

        public virtual string ResolverValueWhenSelected() {
            return "true";
        }

        public virtual string ResolverValueWhenUnSelected() {
            return "false";
        }

        public virtual bool HideAppliedFilter {
            get { return false; }
        }
    }

    public class ShowClosedAndActiveCheckbox : Checkbox {
        /// <summary>
        /// The states are kept as their integer values in string form, matching how the filter
        /// value holds them.
        /// </summary>
        private string _active = ((int) AssetState.Active).ToString();
        private string _closed = ((int) AssetState.Closed).ToString();

        public ShowClosedAndActiveCheckbox( IFilterMeta filterMeta, Configuration configuration ) : base( filterMeta, configuration ) {
        }

        /// <summary>
        /// The box is checked only when the stored value contains both state numbers as substrings;
        /// the active number alone leaves it unchecked.
        /// </summary>
        public override bool ParseValue( string value ) {
            return value.Contains( _closed ) && value.Contains( _active );
        }

        public override string ResolverValueWhenSelected() {
            return _closed + "," + _active;
        }

        public override string ResolverValueWhenUnSelected() {
            return _active;
        }

        public override bool HideAppliedFilter {
            get { return true; }
        }
    }
}
