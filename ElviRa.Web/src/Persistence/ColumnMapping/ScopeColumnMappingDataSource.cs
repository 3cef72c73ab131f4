using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;

namespace ElviRa.Web.Persistence.ColumnMapping
{
    /// <summary>
    /// Handles retrieving and transforming the data and updating the model for a column with AssetLinkFields.
    /// </summary>
    public class ScopeColumnMappingDataSource : AssetLinkColumnMappingDataSource
    {
        /// <summary>
        /// Constructs a data source for a given attribute definition.
        /// </summary>
        /// <param name="columnManager"></param>
        /// <param name="columnName"></param>
        /// <param name="controlManager">ControlManager</param>
        /// <param name="localizer"></param>
        /// <param name="urlResolver"></param>
        public ScopeColumnMappingDataSource(IColumnManager columnManager, string columnName, ControlManager.IControlManager controlManager, ILocalizer localizer, IUrlResolver urlResolver) :
            base(columnManager, columnName, controlManager, localizer, urlResolver)
        {
        }

        /// <summary>
        /// Swapping in the Scope model lets the base GetValue fill it without changing how it is
        /// built.
        /// </summary>
        protected override AssetLinkFieldViewModel GetNewModel()
        {
            return new ScopeFieldViewModel();
        }

        /// <summary>
        /// The options list comes from the REST data endpoint for the related type, filtered to
        /// valid values and sorted by its order-by attribute.
        /// </summary>
        protected override string OptionsUrl(Asset asset, IAttributeDefinition attribdef)
        {
            // /rest-1.v1/Data/Scope?sel=Name,Parent&where=[ValidValuesFilter]&sort=Scope.Name&Accept=application/json
            V1Url path = new V1Url("~/" + UrlResolver.V1Rest() + "/" + attribdef.RelatedAssetType.Token);
            // Parent is selected along with Name, so the client can place each option under its
            // parent.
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
