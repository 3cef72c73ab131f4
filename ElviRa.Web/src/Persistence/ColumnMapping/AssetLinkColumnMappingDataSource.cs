using System.Linq;
using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Persistence.ColumnMapping
{
    /// <summary>
    /// Handles retrieving and transforming the data and updating the model for a column with AssetLinkFields.
    /// </summary>
	public class AssetLinkColumnMappingDataSource : RelationColumnMappingDataSource
    {
        /// <summary>
        /// Constructs a data source for a given attribute definition.
        /// </summary>
        /// <param name="columnManager"></param>
        /// <param name="columnName"></param>
        /// <param name="controlManager">ControlManager</param>
        /// <param name="localizer"></param>
        /// <param name="urlResolver"></param>
        public AssetLinkColumnMappingDataSource(IColumnManager columnManager, string columnName, ControlManager.IControlManager controlManager, ILocalizer localizer, IUrlResolver urlResolver) :
			base(columnManager, columnName, controlManager, localizer, urlResolver)
        {
        }

        /// <summary>
        /// Subclasses override this to return a derived model, which GetValue then fills.
        /// </summary>
        protected virtual AssetLinkFieldViewModel GetNewModel()
        {
            return new AssetLinkFieldViewModel();
        }

        /// <summary>
        /// The first selected attribute is the one checked for read-only; an empty Selection passes
        /// null.
        /// </summary>
        protected virtual bool IsEditable(Asset asset)
        {
            IAttributeDefinition attribdef = ColumnTerm.Selection.FirstOrDefault();
            return ColumnTerm.IsEditable && !Helper.IsAssetReadOnly(asset) && !Helper.IsAttributeReadOnly(attribdef, asset);
        }

        protected virtual string OptionsUrl(Asset asset, IAttributeDefinition attribdef)
        {
            // By default, options come from the ValidValuesForAsset Web API, keyed by asset type,
            // Oid key and attribute name.
            return UrlResolver.WebApi("ValidValuesForAsset", new { assetType = asset.AssetType.Token, id = asset.Oid.Key, attr = attribdef.Name });
        }

        /// <summary>
        /// Gets the data for an asset. Returns an AssetLinkFieldViewModel holding an AssetLink.
        /// </summary>
        /// <param name="asset"></param>
        /// <returns></returns>
		public override object GetValue(Asset asset)
		{
			AssetAmbit ambit = new AssetAmbit(asset);
			CellArguments arguments = new CellArguments(asset);
			object value = ColumnTerm.GetValue(arguments);
			string rawValue = ColumnTerm.GetRawText(arguments);
			Oid oid = GetOid(ColumnTerm, value, asset);
			IAttributeDefinition attribdef = ((AttributeColumnTerm)ColumnTerm).Definition;
			IAttribute attribute = asset.GetAttribute(attribdef);
			bool isSelf = oid == asset.Oid;

			//Note: Always use GetRawText for textual value (returned by GetValue). Using GetValue may not rerieve value right.
			//See helper method Assets.GetAttributeValue() in root project for more details.

            AssetLinkFieldViewModel model = GetNewModel();
		    // URL templates are set only when the attribute relates to an asset type, and stay
		    // unset otherwise.
		    if (attribute.Definition.RelatedAssetType != null)
		    {
		        model.DetailsUrlTemplate = UrlResolver.DetailPathTemplate(attribute.Definition.RelatedAssetType);
		        model.HoverUrlTemplate = UrlResolver.HoverPathTemplate(attribute.Definition.RelatedAssetType);
		    }
		    model.Label = Localizer.Resolve(Column.Heading);
		    model.IsVisible = ColumnTerm.IsVisible(ambit);
		    model.Name = ColumnTerm.Token;
		    model.IsEditable = IsEditable(asset);
		    model.IsRequired = ColumnTerm.IsRequired;
		    model.IsImportant = Helper.IsImportant(asset, attribute.Definition);
		    model.Value = new AssetLink(oid)
		    {
		        Value = rawValue,
		        IsClosed = isSelf ? Helper.IsAssetClosed(asset) : Helper.IsRelatedAssetClosed(attribute),
		        IsDeleted = isSelf ? Helper.IsAssetDeleted(asset) : Helper.IsRelatedAssetDeleted(attribute)
		    };
		    // OptionsUrl is virtual, so Scope and Theme swap in their REST data URLs here.
		    model.OptionsUrl = OptionsUrl(asset, attribdef);
		    model.Description = Helper.GetDescriptionText(Column);

		    return model;
		}
	}
}
