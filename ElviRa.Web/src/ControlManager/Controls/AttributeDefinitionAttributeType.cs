/*
 * Shows an asset's AttributeType value as localized text, using a key built from that value and
 * the asset type's token.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.ControlManager.Controls
{
	public class AttributeDefinitionAttributeType : Text
	{
		public AttributeDefinitionAttributeType(IScriptSite scriptSite, ILocalizer localizer, IUpdaterSite updaterSite) : base(scriptSite, localizer, updaterSite) { }

		public override string GetText(ControlInfo info)
		{
			Asset asset = info.Asset;
			string attributeTypeValue = asset.GetAttributeValue("AttributeType").ToString();

			// For the value Numeric on a Story asset, the key is FieldType'Numeric'Story.
			return Localizer.Resolve("FieldType'" + attributeTypeValue + "'" + asset.AssetType.Token);
		}
	}
}
