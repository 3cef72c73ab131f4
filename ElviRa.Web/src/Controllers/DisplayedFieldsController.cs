/*
 * Web API endpoints that list the fields an asset shows. They ask the column manager for the asset
 * type's columns and filter them by visibility in the asset's own ambit. Both endpoints first load
 * the asset's scope relation value through the services so that the AssetAmbit has it.
 * api/customFields returns one custom column per distinct term as attributeName objects.
 * api/visibleFieldsByAsset returns sorted, distinct attribute names from a fixed set of term
 * types, limited to attributes shown on the display fields page or required by the system.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using ElviRa.Meta;
using ElviRa.Web.Framework;
using ElviRa.Web.DomainServices.FieldOrder;
using ElviRa.Web.Persistence;
using ElviRa.Web.Models.Visibility;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Controllers
{
    public class DisplayedFieldsController : ApiController
    {
        private readonly IDatabase _database;
        private readonly IFieldOrderService _fieldOrderService;
        private readonly IMetaModel _metaModel;
        private readonly IServices _services;
        private readonly IColumnManager _columnManager;
        /// <summary>
        /// The Select is deferred, so GetAssetType runs only when this sequence is enumerated.
        /// </summary>
        private readonly IEnumerable<IAssetType> _globalAssetTypes;

        public DisplayedFieldsController(IColumnManager columnManager, IServices services, IFieldOrderService fieldOrderService, IDatabase dataBase, IMetaModel meta)
        {
            _database = dataBase;
            _metaModel = meta;
            _globalAssetTypes = AssetTypeCatalog.GlobalAssetTypeTokens.Select(token=>_metaModel.GetAssetType(token));
            _fieldOrderService = fieldOrderService;
            _services = services;
            _columnManager = columnManager;
        }

        [Route("api/customFields")]
        [AuthorizeApi]
        [TrySkipIisCustomErrors]
        public IHttpActionResult Index(string oidToken)
        {
            Oid oid = Helper.ToOid(oidToken);
            StandardAsset asset = new StandardAsset(oid);
            IAttributeDefinition scopeAttributeDefinition = asset.AssetType.ScopeRelation;

            // From ElviRa.Web.Visibility.AssetAmbit, this is required for ColumnManager load all required to take into consideration teams and global assets
            Query2 query = new Query2(oid);
            query.Select(scopeAttributeDefinition);
            QueryResult result = _services.Retrieve(query);
            // The scope value is read from the first returned asset, so the oid is expected to
            // match an existing asset.
            object context = result.Assets[0].GetAttributeValue(scopeAttributeDefinition);
            // Copying the scope onto the new StandardAsset gives the ambit built below the scope
            // it filters by.
            asset.SetAttributeValue(scopeAttributeDefinition, context);

            // This is also required for ElviRa.Web.Visibility.AssetAmbit
            Ambit ambit = new AssetAmbit(asset);

            // column[asset.AssetType] may be null when a column has no term for this type. Several
            // columns can share a term, and grouping by term then taking First keeps one entry per
            // term, in column order.
            var columns = _columnManager.GetAnyColumn(asset.AssetType)
                // AssetAmbit is AKA 'I'm looking at an asset right now', you want this
                .Where(column => column.IsCustom && column.IsVisible(ambit))
                .Select(column => new {Column = column, Term = column[asset.AssetType]})
                .Where(field => field.Term != null && field.Term.IsVisible(ambit))
                .GroupBy(field => field.Term)
                .Select(field => field.First())
                .ToList();

            // Only the name of each term's first selected attribute is sent, giving a list like
            // [{attributeName: "Custom_Foo"}].
            return Ok(columns.Select(field => new {attributeName = field.Term.Selection[0].Name}).ToList());
        }

        /// <summary>
        /// Matching uses the exact runtime type from GetType(), so a subclass of any listed type is
        /// not accepted.
        /// </summary>
        private static readonly IList<Type> ColumnTermTypesWeCareAbout = new List<Type>
        {
            typeof (AttributeColumnTerm),
            typeof (GoalStyleSwitchColumn),
            typeof (IssueBlockedItemsCountColumn),
            typeof (ExpiringDateColumn),
        };

        [Route("api/visibleFieldsByAsset")]
        [AuthorizeApi]
        [TrySkipIisCustomErrors]
        [HttpGet]
        public IHttpActionResult VisibleFieldsByAsset(string oidToken)
        {
            Oid oid = Helper.ToOid(oidToken);
            StandardAsset asset = new StandardAsset(oid);
            IAttributeDefinition scopeAttributeDefinition = asset.AssetType.ScopeRelation;

            // From ElviRa.Web.Visibility.AssetAmbit, this is required for ColumnManager load all required to take into consideration teams and global assets
            Query2 query = new Query2(oid);
            query.Select(scopeAttributeDefinition);
            QueryResult result = _services.Retrieve(query);

            object context = result.Assets[0].GetAttributeValue(scopeAttributeDefinition);
            asset.SetAttributeValue(scopeAttributeDefinition, context);

            Ambit ambit = new AssetAmbit(asset);

            // Uses the same scope loading as Index, but does not require columns to be custom; the
            // type list and ShowField narrow the results instead.
            var selectedFields = GetFieldsFromColumnManager(asset.AssetType, ambit);
            return Ok(selectedFields);
        }

        private bool ShowField(IAttributeDefinition attributeDefinition)
        {
            // An attribute with a LeftDefinition is excluded even when it is shown on the page or
            // required by the system.
            return (attributeDefinition.ShowOnDisplayFieldsPage() || attributeDefinition.IsRequiredByTheSystem()) && attributeDefinition.LeftDefinition == null;
        }

        /// <summary>
        /// Treats definitions with the same Name as equal, so Distinct drops one attribute that
        /// several columns reach; every Name must be non-null for GetHashCode.
        /// </summary>
        private class AttributeDefinitionComparer : IEqualityComparer<IAttributeDefinition>
        {
            public bool Equals(IAttributeDefinition x, IAttributeDefinition y)
            {
                return x.Name == y.Name;
            }

            public int GetHashCode(IAttributeDefinition obj)
            {
                return obj.Name.GetHashCode();
            }
        }

        private object[] GetFieldsFromColumnManager(IAssetType assetType, Ambit ambit)
        {
            var comparer = new AttributeDefinitionComparer();

            // Each qualifying term is reduced to its first attribute definition for the type, and
            // duplicates are removed by name before ShowField and sorting. For example, two
            // columns whose terms both resolve to Estimate give a single "Estimate" entry, placed
            // alphabetically.
            var attributeDefinitions = _columnManager.GetAnyColumn(assetType)
                .Where(column => column.IsVisible(ambit))
                .Select(column => new {Column = column, Term = column[assetType]})
                .Where(field => field.Term != null && field.Term.IsVisible(ambit) && ColumnTermTypesWeCareAbout.Contains(field.Term.GetType()))
                .Select(field => field.Term[assetType].FirstOrDefault())
                .Where(attributeDef => attributeDef != null)
                .Distinct(comparer)
                .Where(attributeDef => ShowField(attributeDef))
                .OrderBy(attributeDef => attributeDef.Name)
                .Select(attributeDef => attributeDef.Name)
                .ToArray();

            return attributeDefinitions;
        }
    }
}
