using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;

namespace ElviRa.Web.Persistence.ColumnMapping
{
    /// <summary>
    /// Handles retrieving and transforming the data and updating the model for a column with ThemeFields.
    /// </summary>
    public class ThemeColumnMappingDataSource : AssetLinkColumnMappingDataSource
    {
        /// <summary>
        /// Constructs a data source for a given attribute definition.
        /// </summary>
        /// <param name="columnManager"></param>
        /// <param name="columnName"></param>
        /// <param name="controlManager">ControlManager</param>
        /// <param name="localizer"></param>
        /// <param name="urlResolver"></param>
        public ThemeColumnMappingDataSource(IColumnManager columnManager, string columnName, ControlManager.IControlManager controlManager, ILocalizer localizer, IUrlResolver urlResolver) :
            base(columnManager, columnName, controlManager, localizer, urlResolver)
        {
        }

        /// <summary>
        /// The base GetValue fills this Theme-specific model in place of the plain link model.
        /// </summary>
        protected override AssetLinkFieldViewModel GetNewModel()
        {
            return new ThemeFieldViewModel();
        }

        /// <summary>
        /// The URL has the same shape as the Scope options URL: Name and Parent, filtered by valid
        /// values and sorted by the type's order-by attribute.
        /// </summary>
        protected override string OptionsUrl(Asset asset, IAttributeDefinition attribdef)
        {
            // /rest-1.v1/Data/Theme?sel=Name,Parent&where=[ValidValuesFilter]&sort=[OrderByAttribute]&Accept=application/json
            V1Url path = new V1Url("~/" + UrlResolver.V1Rest() + "/" + attribdef.RelatedAssetType.Token);
            UrlParameters query = new UrlParameters
            {
                {"sel", "Name,Parent"},
                {"where", ValidValuesHelper.GetValidValuesFilter2(asset, attribdef)},
                {"sort", attribdef.OrderByAttribute.Name},
                {"Accept", "application/json"}
            };
            path.AddParameters(query);
            return path.ToString();
        }
    }
}
