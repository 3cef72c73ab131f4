/*
 * Shows and edits a nullable AssetState attribute as localized text. The editable path builds a
 * drop-down with one option per entry in States, adds a required validator when the attribute is
 * required, and registers the drop-down's generated ID with the updater site. The read-only and
 * export paths share GetText, which localizes under "RollupState'" plus the enum name and returns
 * an empty string for null. Option values are the raw enum names, while option text is localized.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using static ElviRa.DB;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.DomValidators;
using ElviRa.Web.Util;

namespace ElviRa.Web.ControlManager.Controls
{
    public class RollupState : IControlBuilder, IRawTextBuilder
    {
        private readonly IScriptSite _script;
        private readonly ILocalizer _loc;
        private readonly IUpdaterSite _updater;
        /// <summary>
        /// Array order fixes the option order in the drop-down: Dead, Closed, Future, Active.
        /// </summary>
        private static readonly AssetState[] States = { AssetState.Dead, AssetState.Closed, AssetState.Future, AssetState.Active };

        public RollupState(IScriptSite script, ILocalizer loc, IUpdaterSite updater)
        {
            _script = script;
            _loc = loc;
            _updater = updater;
        }

        public V1ControlRenderer GetRenderableControl(ControlInfo info)
        {
            return IsEditable(info) ? CreateEditableControl(info) : CreateReadonlyControl(info);
        }

        public bool IsEditable(ControlInfo info)
        {
            return info.IsEditable && !Helper.IsAssetReadOnly(info.Asset);
        }

        private V1ControlRenderer CreateEditableControl(ControlInfo info)
        {
            // One generated ID is shared by the drop-down, the validator's ControlToValidate and
            // the updater registration, so all three refer to the same element.
            string id = info.Manager.UniqueID();
            V1Container container = new V1Container { BuildDropDown(info, id) };
            if (info.AttributeDefinition.IsRequired)
            {
                container.AddControl(BuildRequiredValidator(info, id));
            }
            _updater.RegisterUpdater(id, info.AttributeDefinition.Token);
            return container;
        }

        private V1DropDownList BuildDropDown(ControlInfo info, string id)
        {
            Nullable<AssetState> currentstate = GetValue(info);
            V1DropDownList dropdown = new V1DropDownList()
                        {
                            ID = id,
                            TabIndex = 50
                        };
            // Each state becomes an option with localized text and the enum name as its value. An
            // option is marked selected only when it equals the current state, so a null state
            // selects none.
            States.Select(state => new ListItem(ValueText(state), ControlValue(state)) { Selected = currentstate == state })
                  .ForEach(dropdown.AddItem);
            // A blank first option is added when the attribute is optional or has no value. For
            // example, a required attribute holding Closed gets only the four states and cannot be
            // cleared. A required attribute holding null gets the blank option selected, which the
            // required validator then flags.
            if (!info.AttributeDefinition.IsRequired || !currentstate.HasValue)
            {
                dropdown.InsertItem(0, new ListItem(null, null) { Selected = !currentstate.HasValue });
            }
            // Records the selected option's value as "originalvalue", so it must run after the
            // blank option may have been inserted and selected.
            dropdown.Attributes.Add("originalvalue", dropdown.AtIndex(dropdown.SelectedIndex).Value);
            return dropdown;
        }

        private V1Span BuildRequiredValidator(ControlInfo info, string id)
        {
            V1Span component = new V1Span("error")
                                   {
                                       new RequiredDomValidator(_script) 
                                       {
                                         // The message key is "Validation'Required'" followed by
                                         // the attribute's display name.
                                         ErrorMessage = _loc.Resolve("Validation'Required'" + info.AttributeDefinition.DisplayName),
                                         ControlToValidate = id
                                       }
                                   };
            // The span's "error" attribute carries the drop-down ID it reports for.
            component.Attributes.Add("error", id);
            return component;
        }

        private V1ControlRenderer CreateReadonlyControl(ControlInfo info)
        {
            string text = GetText(info);
            // A null state yields an empty string, which renders as an empty container.
            if (!string.IsNullOrEmpty(text))
            {
                return new V1Container { HttpUtility.HtmlEncode(text) };
            }
            return new V1Container();
        }

        public string GetExportText(ControlInfo info)
        {
            // Export text is HTML-encoded, while GetExportData returns the same text unencoded.
            return HttpUtility.HtmlEncode(GetText(info));
        }

        public object GetExportData(ControlInfo info)
        {
            return GetText(info);
        }

        public AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo)
        {
            return AttributeSelection.Empty;
        }

        public string GetText(ControlInfo info)
        {
            Nullable<AssetState> state = GetValue(info);
            if (!state.HasValue) return String.Empty;
            return ValueText(state.Value);
        }

        private static Nullable<AssetState> GetValue(ControlInfo info)
        {
            // Casting the boxed value to Nullable<AssetState> turns null into an empty nullable
            // and unboxes a stored AssetState.
            return (Nullable<AssetState>)info.GetAttributeValue();
        }

        private string ValueText(AssetState state)
        {
            return _loc.Resolve("RollupState'" + state.ToString());
        }

        private static string ControlValue(AssetState state)
        {
            return state.ToString();
        }
    }
}
