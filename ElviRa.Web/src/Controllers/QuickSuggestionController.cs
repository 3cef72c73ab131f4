/*
 * Returns, as JSON, the choices for a relation attribute of one asset. Fetch queries the
 * attribute's related asset type for its default display attribute in default sort order. When a
 * quick-values filter exists the result is typed "Suggestions". Otherwise the asset is reloaded
 * with the attributes the valid-values filter needs, that filter is used, the result is capped at
 * 20 rows and typed "ValidValues".
 */
using System.Linq;
using System.Web.Http;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;

namespace ElviRa.Web.Controllers
{
    [AuthorizeApi]
    public class QuickSuggestionController : ApiController
    {
        private readonly IDataRetriever _dataRetriever;
        private Meta.IMetaModel _metaModel;

        public QuickSuggestionController(IDataRetriever dataRetriever, Meta.IMetaModel metaModel)
        {
            _dataRetriever = dataRetriever;
            _metaModel = metaModel;
        }

        [HttpGet]
        public JsonNetResult Fetch(string assetOid, string relationToken)
        {
            var oid = Oid.FromToken(assetOid, _metaModel);
            // This asset is built from the oid alone with no retrieval here; it is replaced by a
            // retrieved asset only in the valid-values branch.
            var asset = (Asset)new StandardAsset(oid);
            var attribute = _metaModel.GetAttributeDefinition(relationToken);
            var assetType = attribute.RelatedAssetType;

            var query = new Query2(assetType);
            query.Select(assetType.DefaultDisplayByAttribute);
            query.OrderBy = query.OrderBy.MajorSort(assetType.DefaultOrderByAttribute, Order.Ascending);

            var filterData = ValidValuesHelper.GetQuickValuesFilter2(asset, attribute);
            var filterType = "Suggestions";
            // A null or empty quick filter switches to the valid-values path.
            if (string.IsNullOrEmpty(filterData))
            {
                filterType = "ValidValues";
                query.Paging = new Paging(0, 20);
                var attributeSelection = ValidValuesHelper.GetValidValuesNeededAttributes(attribute);
                // Reloads the asset selecting only the attributes the valid-values filter needs.
                asset = _dataRetriever.Retrieve(new Query2(oid.Momentless) {Selection = attributeSelection}).GetOnlyAsset();
                filterData = ValidValuesHelper.GetValidValuesFilter2(asset, attribute);
            }
            query.Filter2.FromToken(filterData, assetType);

            var assets = _dataRetriever.Retrieve(query).Assets;
            // The name field takes the first attribute value, which relies on the query selecting
            // only the display attribute.
            var assetValues = assets.Select(f => new
            {
                value = f.Oid.Token,
                name = f.Attributes.First().Value
            });
            return new JsonNetResult(new
            {
                type = filterType,
                values = assetValues
            });
        }
    }
}
