/*
 * Builds the checkbox control for a boolean attribute. GetRenderableControl asks IsEditable
 * whether to build an editable V1CheckBox or a disabled plain input, and both paths read the
 * checked state through IsChecked. The editable path registers the control's ID with the updater
 * site against the attribute token, so the posted value is written back to that attribute. Export
 * text comes from AssetFormatter, while export data is the bool from IsChecked.
 */
using System.Web.UI;
using ElviRa.Web.Controls;
using ElviRa.Web.Util;
using static ElviRa.DB;


namespace ElviRa.Web.ControlManager.Controls
{
    public class CheckboxField : IControlBuilder
    {
        private readonly IScriptSite _scriptSite;
        /// <summary>
        /// Receives the mapping from rendered control IDs to attribute tokens; only the editable
        /// path uses it.
        /// </summary>
        private readonly IUpdaterSite _updaterSite;



        public CheckboxField(IScriptSite scriptSite, IUpdaterSite updaterSite)
        {
            _scriptSite = scriptSite;
            _updaterSite = updaterSite;
        }

        public V1ControlRenderer GetRenderableControl(ControlInfo info)
        {
            // IsEditable is virtual, so a subclass override changes which branch is taken here.
            return (IsEditable(info)) ? CreateEditableControl(info) : CreateReadOnlyControl(info);
        }

        private V1ControlRenderer CreateReadOnlyControl(ControlInfo info)
        {
            // Read-only mode renders a disabled raw input, so it shows the state but cannot be
            // submitted or changed.
            V1Element input = new V1Element(HtmlTextWriterTag.Input);
            input.Attributes.Add("type", "checkbox");
            input.Attributes.Add("disabled", "disabled");
            if (IsChecked(info))
            {
                input.Attributes.Add("checked", "checked");
            }
            return input;
        }

        private V1ControlRenderer CreateEditableControl(ControlInfo info)
        {
            return CreateCheckbox(info);
        }

        private V1ControlRenderer CreateCheckbox(ControlInfo info)
        {
            V1CheckBox control = new V1CheckBox(_scriptSite)
                                     {
                                         Checked = IsChecked(info),
                                         TabIndex = 50
                                     };
            // Maps the checkbox ID to the attribute token so the submitted state updates this
            // attribute.
            _updaterSite.RegisterUpdater(control.ID, info.AttributeDefinition.Token);
            // The original value is "True" or "False", from bool.ToString.
            control.Attributes.Add("originalvalue", control.Checked.ToString());
            return control;
        }

        /// <summary>
        /// A null value counts as unchecked.
        /// </summary>
        private static bool IsChecked(ControlInfo info)
        {
            // Bit wraps the raw attribute value; HasValueAndIsTrue is false for both a null and a
            // false value.
            Bit value = new Bit(info.GetAttributeValue());
            return value.HasValueAndIsTrue;
        }

        public string GetExportText(ControlInfo info)
        {
            return new AssetFormatter().FormatString(info.Asset, info.AttributeDefinition);
        }

        public object GetExportData(ControlInfo info)
        {
            // Export data is a bool, while the export text uses the asset formatter.
            return IsChecked(info);
        }

        public AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo)
        {
            // No extra attributes are requested; the checkbox reads only its own attribute value.
            return AttributeSelection.Empty;
        }

        public virtual bool IsEditable(ControlInfo info)
        {
            // Both conditions must hold: the control info allows editing and the asset is not
            // read-only.
            return info.IsEditable && !Helper.IsAssetReadOnly(info.Asset);
        }
    }
}
