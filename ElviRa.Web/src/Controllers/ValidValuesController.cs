/*
 * Web API endpoints that list the assets a relation attribute may point to. Both actions read the
 * query parameters into a dictionary and resolve the relation attribute from the meta model. They
 * then build the attribute selection and optional sort, ask IProvideValidValues for matching
 * assets, and shape them into a single-page JSON list with BuildResponse. Retrieve works from a
 * relation name plus a context dictionary. RetrieveForExistingAsset first loads a concrete asset
 * by type and numeric id, then passes it on with an optional team oid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using ElviRa.Utility.Extensions;
using ElviRa.ValidValues;
using ElviRa.Web.Api;
using ElviRa.Web.Framework;
using ElviRa.Meta;

namespace ElviRa.Web.Controllers
{
    [OverrideCamelCaseFormatting]
    public class ValidValuesController : ApiController
    {
        private IProvideValidValues _validValues;
        private IMetaModel _metaModel;
        private IDataRetriever _dataRetriever;

        public ValidValuesController(IProvideValidValues validValuesService, IMetaModel metaModel, IDataRetriever dataRetriever)
        {
            _validValues = validValuesService;
            _metaModel = metaModel;
            _dataRetriever = dataRetriever;
        }

        [HttpGet]
        [HttpPost]
        [AuthorizeApi]
        [TrySkipIisCustomErrors]
        public ValidValueResponse Retrieve(string relation)
        {
            // ToDictionary throws on a repeated query parameter name, so each of sel, sort,
            // context and teamoid may appear only once.
            var queryParameters = Request.GetQueryNameValuePairs().ToDictionary(x => x.Key, x => x.Value);
            var memberAttributeDefinition = _metaModel.GetAttributeDefinition(relation);
            // Selection and sort are resolved on the related asset type, not on the type that owns
            // the relation.
            var selection = GetSelection(memberAttributeDefinition.RelatedAssetType, queryParameters).ToList();
            IAttributeDefinition sortOrder;
            // A sort name that is not an attribute of the related type does not fail; no sort
            // attribute is passed.
            IAttributeDefinition sortAttribute = queryParameters.ContainsKey("sort") &&
                                                 memberAttributeDefinition.RelatedAssetType.TryGetAttributeDefinition(
                                                     queryParameters["sort"], out sortOrder)
                                                     ? sortOrder
                                                     : null;
            var context = GetContext(queryParameters);
            var validAssets = _validValues.RetrieveWithContext(memberAttributeDefinition, context, selection, sortAttribute);

            return BuildResponse(validAssets);
        }

        [HttpGet]
        [HttpPost]
        [AuthorizeApi]
        [TrySkipIisCustomErrors]
        public ValidValueResponse RetrieveForExistingAsset(string assetType, int id, string relation)
        {
            var queryParameters = Request.GetQueryNameValuePairs().ToDictionary(x => x.Key, x => x.Value);
            var concreteAssetType = _metaModel.GetAssetType(assetType);
            // The oid is built from the resolved asset type and the numeric id, and the asset is
            // then loaded with only its basic attributes.
            var actualAssetId = new Oid(concreteAssetType, id);
            var actualAsset = _dataRetriever.Retrieve(actualAssetId, concreteAssetType.GetBasicAttributeDefinitions().ToArray());

            // Here the relation is looked up on the concrete asset type, so relation is a name
            // relative to assetType.
            var memberAttributeDefinition = concreteAssetType.GetAttributeDefinition(relation);
            var selection = GetSelection(memberAttributeDefinition.RelatedAssetType, queryParameters).ToList();
            IAttributeDefinition sortOrder;
            IAttributeDefinition sortAttribute = queryParameters.ContainsKey("sort") &&
                                                 memberAttributeDefinition.RelatedAssetType.TryGetAttributeDefinition(
                                                     queryParameters["sort"], out sortOrder)
                                                     ? sortOrder
                                                     : null;
            // teamoid is optional; without it, null is passed on.
            var teamOid = queryParameters.ContainsKey("teamoid") ? Helper.ToOid(queryParameters["teamoid"]) : null;
            var validAssets = _validValues.RetrieveForAsset(actualAsset, memberAttributeDefinition, selection, sortAttribute, teamOid);
            
            return BuildResponse(validAssets);
        }

        private ValidValueResponse BuildResponse(AssetList assets)
        {
            // Hrefs point into the rest-1.v1 API under the application's path.
            var pathGenerator = new ApiPathGenerator("~/rest-1.v1", HttpContext.Current.Request.ApplicationPath);
            // Everything is returned as one page: pageStart is 0, pageSize is int.MaxValue and
            // total equals the number of assets.
            return new ValidValueResponse
            {
                _type = "Assets",
                total = assets.Count,
                pageSize = int.MaxValue,
                pageStart = 0,
                Assets = assets.Select(asset => new ValidValueItem(asset, pathGenerator)).ToList(),
            };
        }

        private IEnumerable<IAttributeDefinition> GetSelection(IAssetType assetType, IDictionary<string, string> parameters)
        {
            // sel is a comma-separated list of attribute names, e.g. sel=Name,Number, each
            // resolved on the related type. Without sel, Name and ID are selected.
            if (parameters.ContainsKey("sel"))
            {
                return parameters["sel"].Split(',').Select(assetType.GetAttributeDefinition).ToList();
            }
            return new List<IAttributeDefinition>
                       {
                           assetType.GetAttributeDefinition("Name"),
                           assetType.GetAttributeDefinition("ID")
                       };
        }

        /// <summary>
        /// Parses the context parameter into name/value pairs. For example,
        /// context=Scope=Scope:1001,Status=X gives {Scope: "Scope:1001", Status: "X"}.
        /// </summary>
        public IDictionary<string, object> GetContext(IDictionary<string, string> parameters)
        {
            if (parameters.ContainsKey("context"))
            {
                // An empty context= yields an empty dictionary, which differs from leaving the
                // parameter out.
                if (String.IsNullOrEmpty(parameters["context"]))
                {
                    return new Dictionary<string, object>();
                }
                var validationParameters = parameters["context"].Split(',');
                if (validationParameters.Length > 0)
                {
                    var result = new Dictionary<string, object>();
                    // Each entry is split on '=' and its first two parts are used. An entry
                    // without '=' throws, a repeated name throws in Add, and anything after a
                    // second '=' is dropped.
                    validationParameters.ForEach(entry => result.Add(entry.Split('=')[0], entry.Split('=')[1]));
                    return result;
                }
            }
            // Without a context parameter, a default Scope entry is supplied.
            return new Dictionary<string, object> { { "Scope", "Scope:0" } };
        }    
    }

    /// <summary>
    /// Envelope shaped like a paged asset list; BuildResponse sets _type to "Assets".
    /// </summary>
    public class ValidValueResponse
    {
        public string _type;
        public int total;
        public int pageSize;
        public int pageStart;
        public IEnumerable<ValidValueItem> Assets;
    }

    public class ValidValueItem
    {
        public string _type;
        public string href;
        public string id;
        public IDictionary<string, ValidValueAttribute> Attributes;

        /// <summary>
        /// Both id and href come from asset.Oid.Momentless. Attributes are keyed by definition
        /// name; a null value stays null and any other value becomes its ToString text.
        /// </summary>
        public ValidValueItem(Asset asset, ApiPathGenerator pathGenerator)
        {
            _type = "Asset";
            id = asset.Oid.Momentless.Token;
            href = pathGenerator.Generate(asset.Oid.Momentless);
            // ToDictionary throws if two attributes share a definition name.
            Attributes = asset.Attributes.ToDictionary(attr => attr.Definition.Name, attr =>
                                                                                new ValidValueAttribute
                                                                                {
                                                                                    _type = "Attribute",
                                                                                    name = attr.Definition.Name,
                                                                                    value = attr.Value?.ToString(),
                                                                                });
        }
    }

    public class ValidValueAttribute
    {
        public string _type;
        public string name;
        public string value;
    }
}
