/*
 * Serves one page of the current user's recently changed assets as JSON, newest first. Get builds
 * a query over the base asset type that selects name, closed, deleted, state and category colour.
 * It filters on a MyLastChangeMoment token limited to a fixed list of asset type names and pages
 * with a zero-based page number. Each returned asset becomes a flat object with hover and detail
 * links and an icon id. TotalAvailable is sent alongside the page so the caller can work out how
 * many pages exist.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Tools;

namespace ElviRa.Web.Controllers
{
    public class MyRecentChangesController : IceNineController
    {
        private IDataRetriever _dataRetriever;
        private Meta.IMetaModel _metaModel;
        private ElviRa.Web.Helpers.IUrlHelper _urlHelper;
        private IAssetPermalinkResolver _assetLinkResolver;
        private IAssetIconService _iconService;
        protected readonly IUrlResolver _resolver;
        /// <summary>
        /// Page length used both as the row count and as the multiplier for the paging offset.
        /// </summary>
        private int pageSize = 20;

        public MyRecentChangesController(IDataRetriever dataRetriever, Meta.IMetaModel metaModel, ElviRa.Web.Helpers.IUrlHelper urlHelper, IAssetPermalinkResolver assetLinkResolver, IAssetIconService iconService, IUrlResolver resolver)
        {
            _dataRetriever = dataRetriever;
            _metaModel = metaModel;
            _urlHelper = urlHelper;
            _assetLinkResolver = assetLinkResolver;
            _iconService = iconService;
            _resolver = resolver;
        }

        public JsonResult Get(int page = 0)
        {
            var baseAssetType = _metaModel.GetAssetType("BaseAsset");
            var assetNameAttribute = _metaModel.GetAttributeDefinition("BaseAsset.Name");
            var assetIsClosedAttribute = _metaModel.GetAttributeDefinition("BaseAsset.IsClosed");
            var assetIsDeletedAttribute = _metaModel.GetAttributeDefinition("BaseAsset.IsDeleted");
            var assetStateAttribute = _metaModel.GetAttributeDefinition("BaseAsset.AssetState");
            var colorNameAttribute = _metaModel.GetAttributeDefinition("Epic.Category.ColorName");

            var query = new Query2(baseAssetType);
            query.Select(assetNameAttribute);
            query.Select(assetIsClosedAttribute);
            query.Select(assetIsDeletedAttribute);
            query.Select(assetStateAttribute);
            query.Select(colorNameAttribute);
            // The $AssetTypes placeholder in this token is bound through FilterContext below, so
            // both places must use the same name.
            query.Filter2.FromToken("+MyLastChangeMoment;AssetType=$AssetTypes", baseAssetType);
            // Deleted assets are included in the results, which is why isDeleted is selected and
            // passed on to the client.
            query.ConsiderDeleted = true;
            query.FilterContext.Add("$AssetTypes", new List<string>(){
                "Goal", "Issue", "Member", "Request", "Retrospective",
                "Schedule", "Scope","Team", "Timebox", "Theme", "Story",
                "Defect", "TestSet", "Task", "Test", "RegressionTest",
                "RegressionPlan", "RegressionSuite", "Environment", "Epic", "Milestone", "Release",
            });
            // The offset is page times pageSize, so page 0 covers rows 0 to 19 and page 3 starts
            // at row 60.
            query.Paging = new Paging((page * pageSize), pageSize);
            query.OrderBy = new OrderBy(_metaModel.GetAttributeDefinition("BaseAsset.MyLastChangeMoment"), Order.Descending);
            // Asks for the full match count, read back later as Assets.TotalAvailable.
            query.NeedTotal = true;
            var dataResult = _dataRetriever.Retrieve(query);

            var recentWorks = dataResult.Assets.Select(asset => {
                // Only assets whose Oid supports a detail view get a hover url and a detail href;
                // for the rest both are empty strings.
                bool fullpage = _resolver.SupportsDetail(asset.Oid);
                // A missing colour falls back to an empty string before it is lowercased, and the
                // state attribute is cast to AssetState to pick the icon id for the asset type.
                return new {
                            assetType = asset.AssetType.Token,
                            id = asset.Oid.Token,
                            name = asset.GetAttributeValue(assetNameAttribute),
                            isClosed = asset.GetAttributeValue(assetIsClosedAttribute),
                            isDeleted = asset.GetAttributeValue(assetIsDeletedAttribute),
                            url = fullpage ? _resolver.HoverPath(asset.Oid.Token) : "",
                            href = fullpage ? _resolver.DetailPath(asset.Oid) : "",
                            color = asset.GetAttributeValueOrDefault<string>(colorNameAttribute, string.Empty).ToLowerInvariant(),
                            assetIconId = _iconService.GetIconId(asset.AssetType.Token, (AssetState)asset.GetAttributeValue(assetStateAttribute)),
                        };
            });

            // recentWorks is a lazy Select, so the mapping and the resolver calls run when Json
            // serializes this object.
            var result = new {
                WorkItems = recentWorks,
                TotalAvailable = dataResult.Assets.TotalAvailable
            };

            return Json(result);
        }
    }
}
