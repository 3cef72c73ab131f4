/*
 * Hidden input that holds a color name. On each render it registers a script that creates the
 * client-side ColorPicker with the asset type, the control's ID, the current value and every value
 * of the list type color palette. The base then writes the input tag.
 */
using ElviRa.Domain.Enumerations;
using ElviRa.Meta;
using System.Web.UI;

namespace ElviRa.Web.Controls
{
    public class V1ColorPicker : V1Input
    {
        private readonly IScriptSite _scriptSite;
        private readonly string _assetType;

        public V1ColorPicker(IScriptSite scriptsite, string colorName, string assetType)
        {
            _scriptSite = scriptsite;
            _assetType = assetType;
            Value = colorName;
        }

        protected override string Type
        {
            get { return "hidden"; }
        }

        public override void Render(HtmlTextWriter writer)
        {
            _scriptSite.RegisterScript("new V1Next.Components.ColorPicker(#, #, #, #);", _assetType, ID, Value, new ListTypeColorPalette().AllValues());

            base.Render(writer);
        }
    }
    
}
