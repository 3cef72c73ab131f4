/*
 * Renders a single-value drop-down whose read-only form is a colored pill label. The read-only
 * path reads the related value's color name through a dotted attribute path, then passes it with a
 * lightweight info object to a static renderer. GetNeededAttributes requests that color attribute,
 * plus the related type's inactive and deleted attributes when they exist, so the values are
 * available when rendering.
 */
using ElviRa.Domain.Enumerations;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Util.ControlManager.Controls.DropDowns {
    [Settings(typeof(StubSettings))]
    public class ColoredSingleValueDropDown : SingleValueDropDownBase, IRawTextBuilder {
        protected readonly IControlManager _controlManager;
        protected readonly IScriptSite _scriptSite;
        protected readonly IMetaModel _metaModel;

        public ColoredSingleValueDropDown(IControlManager controlManager, IScriptSite scriptSite, IMetaModel metaModel)
            : base(controlManager, scriptSite, metaModel) {
            _controlManager = controlManager;
            _scriptSite = scriptSite;
            _metaModel = metaModel;
        }

        protected override V1ControlRenderer CreateReadonlyControl(Asset asset, IAttributeDefinition attribdef) {
            // For an attribute named "Status" this reads "Status.ColorName" from the asset.
            var colorAttribDef = attribdef.Name + ".ColorName";
            var colorAttribValue = asset.GetAttributeValue(colorAttribDef);
            var colorName = colorAttribValue.ToString();
            return CreateReadonlyControl(new DropDownInfoLight(asset, attribdef, _metaModel), colorName);
        }

        private static V1ControlRenderer CreateReadonlyControl(IDropDownInfoLite info, string colorName) {
            var relatedAssetClosed = info.IsRelatedAssetClosed;
            var ctrl = new V1Span { info.Text };
            // Empty label text yields a plain span with no color or closed styling.
            if (string.IsNullOrEmpty(info.Text))
                return ctrl;
            // The color class comes from the palette's prefixed name plus the fixed pill-shape and
            // bg classes; a closed related asset also gets disabledname.
            ctrl.AddClass(ListTypeColorPalette.PrefixedColorName(colorName) + " pill-shape bg"); 
            ctrl.AddClass(relatedAssetClosed ? "disabledname" : "");
            return ctrl;
        }

        public override AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo) {
	        var attribdef = dietInfo.AttributeDefinition;
	        var needed = new AttributeSelection {
	            attribdef.DisplayByAttribute,
	            attribdef.AssetType.ReadOnlyAttribute,
	            attribdef.AssetType.GetAttributeDefinition(attribdef.Name + ".ColorName")
	        };
	        IAttributeDefinition inactiveAttribDef;
	        // Each optional attribute is added only when Helper finds one on the related type. For
	        // example, attribute "Status" with an inactive attribute "Inactive" adds
	        // "Status.Inactive".
	        if (Helper.GetInactiveAttributeDefinition(attribdef.RelatedAssetType, out inactiveAttribDef))
	        {
	            needed.Add(attribdef.AssetType.GetAttributeDefinition(attribdef.Name + "." + inactiveAttribDef.Name));
	        }
	        IAttributeDefinition deletedAttribDef;
	        if (Helper.GetDeletedAttributeDefinition(attribdef.RelatedAssetType, out deletedAttribDef))
	        {
	            needed.Add(attribdef.AssetType.GetAttributeDefinition(attribdef.Name + "." + deletedAttribDef.Name));
	        }
	        return needed;
        }
    }
}
