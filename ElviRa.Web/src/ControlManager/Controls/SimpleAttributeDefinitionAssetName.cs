/*
 * Shows the localized display name of an asset type whose token is held in a related asset's
 * attribute. When the current asset lacks that value, it loads it on demand.
 */
using ElviRa.Web.Util;
using ElviRa.Meta;

namespace ElviRa.Web.ControlManager.Controls
{
	public class SimpleAttributeDefinitionAssetName : Text
	{
		private readonly IDataRetriever _dataRetriever;
		private readonly IMetaModel _meta;

		public SimpleAttributeDefinitionAssetName(IScriptSite scriptSite, ILocalizer localizer, IUpdaterSite updaterSite, IDataRetriever dataRetriever, IMetaModel meta) : base(scriptSite, localizer, updaterSite) {
			_dataRetriever = dataRetriever;
			_meta = meta;
		}

		public override string GetText(ControlInfo info)
		{
			Asset asset = info.Asset;

			var displayByAttribute = info.AttributeDefinition.DisplayByAttribute;
			var attribute = asset.GetAttribute(displayByAttribute);

			// When the display-by attribute is not loaded, the related asset's Oid is read from
			// this attribute. That asset is retrieved with only the related attribute, and its
			// value is loaded onto the current asset so later reads find it.
			if (attribute == null) {
				Oid assetOid = (Oid) asset.GetAttributeValue(info.AttributeDefinition);
				IAttributeDefinition attrDisplayName = displayByAttribute.RelatedAttribute;
				Asset assetDisplay = _dataRetriever.Retrieve(assetOid, attrDisplayName);
				IAttribute attrBoundDisplayName = assetDisplay.GetAttribute(attrDisplayName);
				asset.LoadAttribute(displayByAttribute, attrBoundDisplayName.Value);
				attribute = asset.GetAttribute(displayByAttribute);
			}

			DB.Str attrValue = new DB.Str(attribute.Value);

			// The value is treated as an asset type token and looked up in the meta model.
			var attributeAssetType = _meta.GetAssetType(attrValue);
			return Localizer.Resolve(attributeAssetType.DisplayName);
		}
		/// <summary>
		/// The control's Oid is the related asset's, not the current asset's.
		/// </summary>
		protected override Oid GetOid(ControlInfo info) {
			return (Oid) info.Asset.GetAttributeValue(info.AttributeDefinition);
		}

		public override AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo)
		{
			IAttributeDefinition myAttributeDefinition = dietInfo.AttributeDefinition;
			// Requesting the display-by attribute lets GetText skip its retrieval branch when that
			// attribute arrives loaded.
			var attributeSelection = new AttributeSelection
			{
				myAttributeDefinition.DisplayByAttribute,
				myAttributeDefinition
			};
			
			return attributeSelection;
		}
	}
}
