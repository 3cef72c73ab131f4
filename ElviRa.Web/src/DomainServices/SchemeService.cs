/*
 * Manages per-scope settings schemes and the story statuses that apply in a context. BranchScheme
 * gives a scope its own copy of a scheme, and ClearScheme points the scope back at its parent's
 * scheme and deletes the copy; both require the ManageConfig right on the scope. Data is read
 * through _retriever, _services and the _query mapping builder and written through _services,
 * while _configUpdater keeps visibility settings in step. GetContextStatusList merges statuses
 * selected in the context's scope schemes with team statuses, and uses StatusList for each lookup.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;
using ElviRa.Visibility;

namespace ElviRa.Web.DomainServices
{
    public class SchemeService : ISchemeService
    {
        private readonly IMetaModel _metaModel;
        private readonly IServices _services;
        private readonly IVizConfigUpdater _configUpdater;
        private readonly ISecurityProvider _securityProvider;
        private readonly IMappingBuilder _query;
        private readonly IRetrieveData _retriever;

        public SchemeService(IMetaModel metaModel, IServices services, IVizConfigUpdater configUpdater, ISecurityProvider securityProvider, IMappingBuilder query, IRetrieveData retriever)
        {
            _metaModel = metaModel;
            _configUpdater = configUpdater;
            _securityProvider = securityProvider;
            _query = query;
            _retriever = retriever;
            _services = services;
        }

        /// <summary>
        /// Copies a scheme's selected values, required-at-close flag and important fields into a
        /// new scheme and assigns it to the scope. For example, branching scope "Alpha" creates a
        /// scheme named "Settings for Alpha". If the rights check fails, SecurityException is
        /// thrown before anything is saved.
        /// </summary>
        public void BranchScheme(string scopeOidToken, string schemeOid)
        {
            var scopeAsset = GetScopeAsset(scopeOidToken);

            EnsureSufficientRightsFor(scopeOidToken);
            var schemeToCopy = Oid.FromToken(schemeOid, _metaModel);
            // When the token parses to a null Oid, the scope's current scheme is the one copied.
            if (schemeToCopy.IsNull)
                schemeToCopy = scopeAsset.Scheme;
            var originalScheme = GetOriginalSchemeAsset(schemeToCopy);
            var schemeName = "Settings for " + scopeAsset.Name;

            var scheme = CopyScheme(originalScheme, schemeName);

            // Save returns the new scheme's Oid, which both the scope update and the visibility
            // copy need, so the scheme is saved before either of them.
            var copiedSchemeOid = _services.Save(scheme);

            // A fresh StandardAsset on the scope's Oid carries only the Scheme value set here.
            var scopeAttrUpdater = new StandardAsset(scopeAsset.Oid);
            scopeAttrUpdater.SetAttributeValue("Scheme", copiedSchemeOid);
            _services.Save(scopeAttrUpdater);

            // The source scheme's visibility settings are copied onto the new scheme for this
            // scope, keyed by both scheme Oids.
            _configUpdater.CopySchemeVisibilities(originalScheme.Oid, copiedSchemeOid, scopeAsset.Oid);
        }
        
        /// <summary>
        /// Reverts the scope to its parent's scheme and deletes the scheme it held. The steps run
        /// in order: the scope's visibilities are cleared, the scope is repointed and saved, and
        /// only then is Scheme.Delete executed, so the deleted scheme is no longer referenced by
        /// this scope.
        /// </summary>
        public void ClearScheme(string scopeOidToken)
        {
            EnsureSufficientRightsFor(scopeOidToken);
            var scopeOid = Oid.FromToken(scopeOidToken, _metaModel);
            var query = new Query2(scopeOid);
            query.Select(scopeOid.AssetType.GetAttributeDefinition("Parent.Scheme"));
            query.Select(scopeOid.AssetType.GetAttributeDefinition("Scheme"));
            var queryResult = _retriever.Retrieve(query);
            var scope = queryResult.GetOnlyAsset();
            var parentSchemeOid = (Oid)scope.GetAttributeValue("Parent.Scheme");
            var schemeOid = (Oid)scope.GetAttributeValue("Scheme");
            
            var removeOperation = _metaModel.GetOperation("Scheme.Delete");

            _configUpdater.ClearVisibilities((int)scopeOid.Key);

            scope.SetAttributeValue("Scheme", parentSchemeOid);
            _services.Save(scope);

            _services.Execute(removeOperation, schemeOid, null, "Removing unreferenced scheme");
        }

        /// <summary>
        /// Removes the custom field name from the important fields of each scheme that lists it.
        /// The field exists once for each concrete subtype of assetType, so each scheme has one
        /// "Subtype.name" value removed per subtype and is saved after each removal.
        /// </summary>
        public void ClearSchemesOrphanCustomFields(string assetType, string name)
        {
            var schemeAssetType = _metaModel.GetAssetType("Scheme");
            var query = new Query2(schemeAssetType);
            query.Filter2 = new QueryFilter2("ImportantFields=" + BuildCustomFieldToken(assetType, name), schemeAssetType);
            var schemesAssetList = _retriever.Retrieve(query).Assets;

            foreach (var schemeAsset in schemesAssetList)
            {
                foreach (var subAssetType in _metaModel.GetAssetType(assetType).ConcreteAssetTypes)
                {
                    schemeAsset.RemoveAttributeValue(
                        schemeAsset.AssetType.GetAttributeDefinition("ImportantFields"),
                        subAssetType.Token + "." + name);
                    _services.Save(schemeAsset);
                }
            }
        }

        /// <summary>
        /// Builds the quoted list used in the scheme filter. The attribute name is looked up on
        /// each concrete subtype, the AttributeSelection token is split on commas, and each part is
        /// wrapped in single quotes. For example, "A.x,B.x" becomes "'A.x','B.x'".
        /// </summary>
        private string BuildCustomFieldToken(string assetType, string name)
        {
            var customFields = _metaModel
                .GetAssetType(assetType)
                .ConcreteAssetTypes
                .Select(a => a.GetAttributeDefinition(name));
            var token = new AttributeSelection(customFields).Token;

            return string.Join(",", token.Split(',').Select(x => string.Format("'{0}'", x)));
        }

        public bool IsEnabled()
        {
            return Web.Visibility.VisibilityExtensions.IsFeatureVisible("ProjectWorkspaces");
        }

        /// <summary>
        /// Throws SecurityException unless the current user holds ManageConfig on the given scope
        /// token; both scheme-changing methods call it before any write.
        /// </summary>
        private void EnsureSufficientRightsFor(string scopeOid)
        {
            if (!_securityProvider.HasRight("ManageConfig", scopeOid))
                throw new SecurityException("Violation'Security'InsufficientRights");
        }

        /// <summary>
        /// Returns the deduplicated statuses for a set of scopes, ordered by their Order rank, with
        /// a missing Order read as Rank(0).
        /// </summary>
        public AssetList GetContextStatusList(OidCollection scopeContext, Oid team)
        {
            // When team workspaces are on and a concrete team is given, that team's own statuses
            // are returned on their own; only an empty result falls through to the scheme-based
            // lookup.
            if (Web.Visibility.VisibilityExtensions.IsFeatureVisible("TeamWorkspaces") && team != null && !team.IsNull)
            {
                var statusList = StatusList("Team", team);
                if (statusList.Count > 0)
                {
                    return statusList;
                }
            }
            
            var statusOidsList = new List<Asset>();

            var scopeType = _metaModel.GetAssetType("Scope");
            var query = new Query2(scopeType);

            IAttributeDefinition scopeSchemeAttr = scopeType.GetAttributeDefinition("Scheme");
            query.Selection.Add(scopeSchemeAttr);

            // Any non-null team, even a null Oid, narrows the scopes to those that hold a non-dead
            // primary workitem of that team.
            if (team != null)
                query.Filter.Include(scopeType.GetAttributeDefinition("Workitems:PrimaryWorkitem[AssetState!='Dead'].Team"), team);

            query.Filter.Include(scopeType.GetAttributeDefinition("ID"), scopeContext);

            var scopeSchemesAssetList = _services.Retrieve(query).Assets;

            // Each remaining scope's Scheme Oid is collected as a string, so statuses selected in
            // any of those schemes are added.
            statusOidsList.AddRange(StatusList("SelectedInSchemes",
                                               new OidCollection(scopeSchemesAssetList.Select(scope => ((Oid)scope.GetAttributeValue(scopeSchemeAttr)).ToString()),
                                                                 _metaModel)));

            // With no team given, the statuses of every team owning a non-dead primary workitem in
            // the context scopes are added; with a concrete team, only that team's statuses are
            // added.
            if (team == null)
            {
                var teamType = _metaModel.GetAssetType("Team");
                var subQuery = new Query2(teamType);
                subQuery.Filter.Include(
                    teamType.GetAttributeDefinition("Workitems:PrimaryWorkitem[AssetState!='Dead'].Scope"),
                    scopeContext);
                var teamsAssetList = _services.Retrieve(subQuery).Assets;

                statusOidsList.AddRange(StatusList("Team", teamsAssetList.Select(f => f.Oid).ToList()));
            }
            else if (!team.IsNull)
            {
                statusOidsList.AddRange(StatusList("Team", team));
            }

            // DistinctOn drops a status that was reached both through a scheme and through a team.
            return new AssetList(statusOidsList.DistinctOn(status => status.Oid).OrderBy(status => status.GetAttributeValueOrDefault<Rank>("Order", new Rank(0))));
        }

        /// <summary>
        /// Retrieves non-dead StoryStatus assets whose attributeToken attribute matches
        /// filterValue, which callers pass as a single Oid or a collection. filterValue must not be
        /// null, because GetType is called on it first. Results come sorted ascending by the type's
        /// default order attribute.
        /// </summary>
        public AssetList StatusList(string attributeToken, object filterValue)
        {
            var filterValueType = filterValue.GetType();
            IAssetType storyStatusType = ElviRa.Web.Helper.ToAssetType("StoryStatus");

            IAttributeDefinition rollupStateAttr = storyStatusType.GetAttributeDefinition("RollupState");
            IAttributeDefinition selectedInSchemesAttr = storyStatusType.GetAttributeDefinition("SelectedInSchemes");
            IAttributeDefinition nameAttr = storyStatusType.GetAttributeDefinition("Name");
            IAttributeDefinition idAttr = storyStatusType.GetAttributeDefinition("ID");
            IAttributeDefinition teamAttr = storyStatusType.GetAttributeDefinition("Team");
            IAttributeDefinition orderAttr = storyStatusType.GetAttributeDefinition("Order");

            var selectedAttributes = new List<IAttributeDefinition>() { rollupStateAttr, selectedInSchemesAttr, nameAttr, idAttr, teamAttr, orderAttr };

            IQuery2 query = new Query2(storyStatusType);
            query.Selection.Add(selectedAttributes);
            query.OrderBy = query.OrderBy.MajorSort(storyStatusType.DefaultOrderByAttribute, Order.Ascending);

            IAttributeDefinition assetStateAttr = storyStatusType.GetAttributeDefinition("AssetState");
            query.Filter.Exclude(assetStateAttr, AssetState.Dead);

            query.Filter.Include(storyStatusType.GetAttributeDefinition(attributeToken), filterValue);

            return _services.Retrieve(query).Assets;
        }

        /// <summary>
        /// Mapping shape read through _query: each property is filled from the Scope attribute
        /// named on it, including the Parent.Scheme path.
        /// </summary>
        [AssetType("Scope")]
        private class ScopeInfo
        {
            [Oid]
            public Oid Oid { get; set; }

            [AttributeDefinition("Name")]
            public string Name { get; set; }

            [AttributeDefinition("Parent")]
            public Oid Parent { get; set; }

            [AttributeDefinition("Scheme")]
            public Oid Scheme { get; set; }

            [AttributeDefinition("Parent.Scheme")]
            public Oid ParentScheme { get; set; }
        }

        private ScopeInfo GetScopeAsset(string scopeOidToken)
        {
            return _query.For<ScopeInfo>().Retrieve(scopeOidToken);
        }

        /// <summary>
        /// Builds an unsaved scheme with the given name and the source's SelectedValues,
        /// IsRequiredAtClose and ImportantFields; the caller is responsible for saving it.
        /// </summary>
        private StandardAsset CopyScheme(Asset originalSchemeAsset, string schemeName)
        {
            var scheme = _metaModel.GetAssetType("Scheme");
            var schemeAsset = new StandardAsset(scheme);
            schemeAsset.SetAttributeValue("Name", schemeName);
            var values = originalSchemeAsset.GetAttributeValues("SelectedValues");
            schemeAsset.AddAttributeValues(scheme.GetAttributeDefinition("SelectedValues"), values);
            var isRequired = originalSchemeAsset.GetAttributeValue("IsRequiredAtClose");
            schemeAsset.SetAttributeValue(scheme.GetAttributeDefinition("IsRequiredAtClose"), isRequired);
            var importantFields = originalSchemeAsset.GetAttributeValues("ImportantFields");
            schemeAsset.AddAttributeValues(scheme.GetAttributeDefinition("ImportantFields"), importantFields);
            return schemeAsset;
        }

        /// <summary>
        /// Reads only the three attributes that CopyScheme copies, from the single scheme at
        /// schemeOid.
        /// </summary>
        private Asset GetOriginalSchemeAsset(Oid schemeOid)
        {
            var query = new Query2(schemeOid);
            query.Select(schemeOid.AssetType.GetAttributeDefinition("SelectedValues"));
            query.Select(schemeOid.AssetType.GetAttributeDefinition("IsRequiredAtClose"));
            query.Select(schemeOid.AssetType.GetAttributeDefinition("ImportantFields"));
            var queryResult = _retriever.Retrieve(query);

            return queryResult.GetOnlyAsset();
        }
    }
}
