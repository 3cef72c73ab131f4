/*
 * Builds a color swatch for a string attribute. Editable fields get a V1ColorPicker; other fields
 * get a div whose CSS classes combine the asset type with the palette's prefixed color name. The
 * editable path stores the picker's starting value as "originalvalue" and registers the picker's
 * ID with the updater site against the attribute token. Export text and export data both come from
 * AssetFormatter. The builder requests no extra attributes.
 */
using System.Web.UI;
using ElviRa.Domain.Enumerations;
using ElviRa.Web.Controls;
using ElviRa.Web.Util;
using static ElviRa.DB;




namespace ElviRa.Web.ControlManager.Controls
{
    public class ColorPicker : IControlBuilder
    {
        private readonly IScriptSite _scriptSite;
        private readonly IUpdaterSite _updaterSite;
        public ColorPicker(IScriptSite scriptSite, IUpdaterSite updaterSite)
        {
            _scriptSite = scriptSite;
            _updaterSite = updaterSite;
        }

        public V1ControlRenderer GetRenderableControl(ControlInfo info)
        {
            return (IsEditable(info)) ? CreateEditableControl(info) : CreateReadOnlyControl(info);
        }

        private V1ControlRenderer CreateReadOnlyControl(ControlInfo info)
        {
            // Str wraps the raw attribute value, and the null-conditional keeps a missing value as
            // null rather than throwing.
            string value = new Str(info.GetAttributeValue()).Value?.ToString();
            string assetType = info.Asset.AssetType?.ToString();

            // The class list is "value color-swatch bg ", then the asset type, a space and the
            // prefixed color name. The color value is lowercased first, so "Red" and "red" map to
            // the same palette class.
            return new V1Div("value color-swatch bg " + assetType + " " + ListTypeColorPalette.PrefixedColorName(value?.ToLowerInvariant()));
        }

        private V1ControlRenderer CreateEditableControl(ControlInfo info)
        {
            string value = new Str(info.GetAttributeValue()).Value?.ToString();
            string assetType = info.Asset.AssetType?.ToString();

            var control = new V1ColorPicker(_scriptSite, value, assetType);
            // The value is taken from the picker after construction, so it holds whatever the
            // picker holds rather than the raw attribute string.
            control.Attributes.Add("originalvalue", control.Value);
            // Registration is keyed on the picker's own ID, which links the posted control to the
            // attribute token it updates.
            _updaterSite.RegisterUpdater(control.ID, info.AttributeDefinition.Token);
            return control;
        }

        public string GetExportText(ControlInfo info)
        {
            return new AssetFormatter().FormatString(info.Asset, info.AttributeDefinition);
        }

        public object GetExportData(ControlInfo info)
        {
            return new AssetFormatter().FormatString(info.Asset, info.AttributeDefinition);
        }

        public AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo)
        {
            return AttributeSelection.Empty;
        }

        public bool IsEditable(ControlInfo info)
        {
            return info.IsEditable && !Helper.IsAssetReadOnly(info.Asset);
        }
    }
}
