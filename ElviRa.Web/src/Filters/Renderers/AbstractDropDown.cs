/*
 * Builds a filter drop-down for a resolver and decides which entry is selected, while subclasses
 * supply the items. CreateControl runs InitializeDropDown, PopulateDropDown and
 * SelectValueDropDown in that order. It then asks the subclass, through IsStillVisible, whether
 * the filled list should still be shown. PopulateDropDown puts the optional All and None entries
 * ahead of FillDropDown's items, and ListFilled counts on that when deciding whether a fallback
 * selection is saved back. Visibility, disabling and labels all read the Configuration passed to
 * the constructor.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Linq;

using ElviRa.Profile;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.Settings;
using ElviRa.Web.Predicates;

#endregion

namespace ElviRa.Web.Filters.Renderers {
    public abstract class AbstractDropDown : BaseRenderer, IClientLookupFilterRenderer {
        private readonly Configuration _configuration;

        /// <summary>
        /// The label properties hold localization keys, which are resolved through Global.Loc each
        /// time the matching property is read. HasQuickLookupAction starts true and the other flags
        /// start false.
        /// </summary>
        public class Configuration : BaseRenderer.Configuration {
            public Configuration() {
                AllLabel = "RowName'All";
                NoneLabel = "RowName'None";
                CustomLabel = "Filter'Custom";
                HasQuickLookupAction = true;
            }

            public bool ShowAll { get; set; }
            public bool ShowNone { get; set; }
            public bool ShowEmpty { get; set; }
            public string AllLabel { get; set; }
            public string NoneLabel { get; set; }
            public string CustomLabel { get; set; }
            public bool NonResetting { get; set; }
            public bool HasQuickLookupAction { get; set; }
            public bool DisplayDefault { get; set; }

            public class Option {
                public readonly string Text;
                public readonly string Value;

                public Option(string text, string value) {
                    Text = text;
                    Value = value;
                }
            }
        }

        /// <summary>
        /// HasQuickLookupAction is copied once here, so it follows the configuration value rather
        /// than the base rule of tracking Visible.
        /// </summary>
        protected AbstractDropDown(IFilterMeta meta, Configuration configuration) : base(meta, configuration) {
            _configuration = configuration;
            HasQuickLookupAction = configuration.HasQuickLookupAction;
        }

        public override bool HasQuickLookupAction { get; }

        public override bool DisplayDefault => _configuration.DisplayDefault;

        public bool ShowAll => _configuration.ShowAll;

        public bool ShowNone => _configuration.ShowNone;

        public bool ShowEmpty => _configuration.ShowEmpty;

        private string AllLabel => Global.Loc.Resolve(_configuration.AllLabel);

        private string NoneLabel => Global.Loc.Resolve(_configuration.NoneLabel);

        protected string CustomLabel => Global.Loc.Resolve(_configuration.CustomLabel);

        private string DisabledPredicateName => _configuration.DisabledPredicateName;

        private string VisiblePredicateName => _configuration.VisiblePredicateName;

        private bool NonResetting => _configuration.NonResetting;

        /// <summary>
        /// With no predicate name the list is never disabled; otherwise the named predicate is
        /// evaluated on every read.
        /// </summary>
        public override bool Disabled {
            get { return (DisabledPredicateName != null) && Predicate.EvaluateToken(DisabledPredicateName); }
        }

        /// <summary>
        /// The list is hidden when the subclass reports it unlicensed, or when a visible predicate
        /// is named and evaluates false. No predicate name means visible.
        /// </summary>
        public override bool Visible {
            get {
                return IsLicensed && 
                    ((VisiblePredicateName == null) || Predicate.EvaluateToken(VisiblePredicateName));
            }
        }

        /// <summary>
        /// With ShowNone, the filter can be removed whenever its current value is not the None
        /// token. Otherwise the asset list is fetched without the query cache and its first asset
        /// is taken as the resting value. The filter is then removable when that list is null or
        /// empty, or when the current value differs from the first token.
        /// </summary>
        protected virtual bool CanRemove(IFilterResolver resolver) {
            if ( ShowNone ) {
                return resolver.LoadCurrentValue() != NoneValue;
            }
            AssetList options = RetrieveAssetList();
            return options == null || options.Count == 0 || resolver.LoadCurrentValue() != options[0].Oid.Token;
        }

        protected virtual bool IsLicensed {
            get { return true; }
        }

        /// <summary>
        /// A hidden filter resets its stored value to the default and yields no control, so a stale
        /// selection cannot keep filtering.
        /// </summary>
        public override IFilterControl CreateControl(IFilterResolver resolver, IScriptSite scriptsite, string changecode) {
            if (!Visible) {
                resolver.SaveValue(resolver.LoadDefaultValue());
                return null;
            }

            var list = new V1DropDownList("comboboxer");
            InitializeDropDown(list, resolver, scriptsite, changecode);
            // Population must come before selection, because SelectValueDropDown looks up existing
            // items and falls back to them.
            PopulateDropDown(list);
            SelectValueDropDown(list, resolver);

            // This runs after selection, so the count includes any custom item that
            // SelectValueDropDown added.
            if ( !IsStillVisible(list) ) {
                return null;
            }

            if (Disabled) {
                list.Attributes.Add("disabled", "disabled");
            }
            IFilterControl control = new FilterControl {Input = list};
            if ( Label != null ) {
                control.Label = new V1Label {Text = Label + ": ", For = list.ID};
            }

            return control;
        }

        /// <summary>
        /// Coerces the value with the configured CoerceAction. Only a collection holding two or
        /// more elements counts, so a single value or a non-collection gives false.
        /// </summary>
        private bool IsMultivalue(string value) {
            var obj = Helper.Coerce(CoerceAction, null, value);
            return (obj is System.Collections.ICollection) && (((System.Collections.ICollection)obj).Count > 1);
        }

        /// <summary>
        /// The All entry carries "-" and the None entry the null Oid token. Both come before
        /// FillDropDown's items, so with ShowAll the All entry is at index 0.
        /// </summary>
        private void PopulateDropDown(V1DropDownList list) {
            if ( ShowAll ) {
                list.AddItem(new System.Web.UI.WebControls.ListItem(AllLabel, "-"));
            }
            if ( ShowNone ) {
                list.AddItem(new System.Web.UI.WebControls.ListItem(NoneLabel, NoneValue));
            }
            FillDropDown(list);
        }

        private static string NoneValue {
            get { return Oid.Null.Token; }
        }

        protected abstract bool IsStillVisible(V1DropDownList list);

        protected abstract void FillDropDown(V1DropDownList list);

        protected virtual void InitializeDropDown(V1DropDownList list, IFilterResolver resolver, IScriptSite scriptsite, string changecode) {
            list.Attributes.Add("_v1_updater", resolver.Name);
            list.Attributes.Add("_focusKey", resolver.Name);
            if ( AutoPostBack ) {
                list.HookEvent("change", changecode ?? "V1.Widgets.Updater_OnChange(this);V1.Widgets.CustomAutoPostBack(this);");
            }
        }

        /// <summary>
        /// An empty list gets no selection, no attributes and no CSS class. The stored value is
        /// matched first as stored, then in its converted form. If neither matches and NonResetting
        /// is set or the value is multi-valued, an item labelled CustomLabel is added to keep the
        /// value. Otherwise the first item is selected, and it is saved back only when ListFilled
        /// reports real options.
        /// </summary>
        protected virtual void SelectValueDropDown(V1DropDownList list, IFilterResolver resolver) {
            if ( !list.HasItems() ) {
                return;
            }

            string value = resolver.LoadValue();
            string converted = Helper.Convert(value);
            var selected = list.FindByValue(value) ?? list.FindByValue(converted);
            if ( selected == null ) {
                if (NonResetting || IsMultivalue(converted)) {
                    selected = new System.Web.UI.WebControls.ListItem(CustomLabel, converted);
                    list.AddItem(selected);
                } else {
                    selected = list.AtIndex(0);
                    if ( ListFilled(list.Count) ) {
                        resolver.SaveValue(selected.Value);
                    }
                }            
            }

            list.SelectedValue = selected.Value;
            list.Attributes.Add("_v1_original", selected.Value);
            list.Attributes.Add("_v1_default", resolver.LoadDefaultValue());
            list.AddClass(GetCss(resolver));
        }

        /// <summary>
        /// Counts the fixed All and None entries and compares that count with the item count.
        /// Without ShowEmpty, the result is true only when items beyond the fixed ones exist. For
        /// example, with ShowAll and ShowNone and 2 items the result is false, so a fallback to All
        /// is not saved. With ShowEmpty, the same 2 items give true.
        /// </summary>
        private bool ListFilled(int itemCount) {
            int dropdowntoption = 0;
            if ( ShowAll ) {
                dropdowntoption++;
            }
            if (ShowNone) {
                dropdowntoption++;
            }
            return ShowEmpty ? dropdowntoption <= itemCount : dropdowntoption != itemCount;
        }
    }
}
