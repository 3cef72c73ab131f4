/*
 * Reads and edits per-scope field configuration: attribute and list-value visibility, plus the
 * importance and IsRequiredAtClose values stored on the scope's scheme. Edits first check the
 * ManageConfig right and that the scope owns its scheme, and throw a DataException or
 * SecurityException otherwise. Attribute visibility goes to IVizConfigUpdater keyed by the scope's
 * numeric oid key and is then recorded by the activity logger. Importance and required-at-close
 * are written onto a StandardAsset built from the scheme oid and saved through IServices resolved
 * from the locator. The batch method queues these saves and executes them at the end.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Model;
using static ElviRa.Services;
using ElviRa.Utility.Extensions;
using ElviRa.Visibility;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Helpers;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.Visibility
{
    public class ProjectFieldConfigurationService : IProjectFieldConfigurationService
    {
        private readonly IMetaModel _metaModel;
        private readonly IDatabase _database;
        private readonly AssetTypeConfigurationBuilder _configurationBuilder;
        private readonly IVizConfigUpdater _visibilityConfigurationService;
        private readonly IOidBuilder _oidBuilder;
        private readonly ISecurityProvider _securityProvider;
        private readonly IListValueVisibilityConfiguration _listValueVisibilityConfiguration;
        private readonly IContextManager _contextManager;
        private readonly IFieldVisiblityActivityLogger _visiblityActivityLogger;

        public ProjectFieldConfigurationService(
            IMetaModel metaModel,
            IDatabase database, 
            AssetTypeConfigurationBuilder configurationBuilder,
            IVizConfigUpdater visibilityConfigurationService,
            IOidBuilder oidBuilder,
            ISecurityProvider securityProvider,
            IListValueVisibilityConfiguration listValueVisibilityConfiguration,
            IContextManager contextManager, IFieldVisiblityActivityLogger visiblityActivityLogger)
        {
            _metaModel = metaModel;
            _visibilityConfigurationService = visibilityConfigurationService;
            _oidBuilder = oidBuilder;
            _securityProvider = securityProvider;
            _listValueVisibilityConfiguration = listValueVisibilityConfiguration;
            _contextManager = contextManager;
            _database = database;
            _configurationBuilder = configurationBuilder;
            _visiblityActivityLogger = visiblityActivityLogger;
        }

        public FieldConfiguration GetConfiguration(string scopeOidToken)
        {
            IEnumerable<IAssetType> projectAssetTypes = GetProjectAssetTypes();
            var scopeOid = _oidBuilder.BuildOidWith(scopeOidToken);
            // Each project asset type gets a configuration built for the scope's numeric key;
            // ToList evaluates this once.
            IList<IAssetTypeConfiguration> configuredFields = projectAssetTypes.Select(assetType => _configurationBuilder.GetConfigurationFor(assetType, (int)scopeOid.Key)).ToList();

            var scope = GetScope(scopeOidToken);

            // Reverting needs both scheme ownership and ManageConfig on the scope's oid.
            // isRootAdmin checks the global privilege instead. The ancestor flag checks the right
            // by the scope's token and is passed on only when the scope has an ancestor.
            var canRevert = scope.OwnsScheme && _securityProvider.HasRight(Rights.ManageConfig, scopeOid);
            var isRootAdmin = _securityProvider.HasPrivilege("ManageConfig");
            var hasAncestorOwnsScheme = _securityProvider.HasRight(Rights.ManageConfig, scope.OidToken);
            return new FieldConfiguration(configuredFields, canRevert, isRootAdmin, hasAncestorOwnsScheme && scope.HasAncestor, scope.SchemeOwner, scope.Scheme.Token) { IsRequiredAtClose = scope.IsRequiredAtClose };
        }

        public ScopeForFieldConfiguration GetScope(string scopeOidToken)
        {
            return _database.FindById<ScopeForFieldConfiguration>(scopeOidToken);
        }

        public IEnumerable<ScopeForSelectList> GetAllProjectSelectionScopes()
        {
            return _database.ExecuteQuery(new AllScopesForConfig());
        }

        public IEnumerable<ScopeForSelectList> GetProjectWorkspaceScopes()
        {
            // Same query as above, kept only for scopes that own a scheme.
            return GetAllProjectSelectionScopes().Where(w => w.OwnsScheme);
        }

        /// <summary>
        /// No right check here; SetVisibility performs it before calling. Hiding is refused with a
        /// required-field violation when the attribute definition says it cannot be hidden in this
        /// scope now, and showing never hits that check. The activity entry is written only after
        /// the visibility store is updated.
        /// </summary>
        private void SetVisibilityForAttribute(string scopeOidToken, string attributeToken, bool visible)
        {
            var scope = GetScope(scopeOidToken);
            EnsureScopeOwnsScheme(scope);

            var oid = _oidBuilder.BuildOidWith(scopeOidToken);
            var attributeDef = _metaModel.GetAttributeDefinition(attributeToken);
            if (!visible && !attributeDef.IsValidToHideRightNow(new ScopeAmbit(oid)))
            {
                throw new DataException("Violation'RequiredFieldHidden");
            }
            _visibilityConfigurationService.SetVisiblity((int)oid.Key, attributeToken, visible);

            _visiblityActivityLogger.SaveActivity(_contextManager.MemberContext, scope.Scheme, attributeDef, visible);
        }

        public void SetVisibility(string scopeOidToken, string attributeToken, bool visible)
        {
            EnsureManageConfigRight(scopeOidToken);

            // A token that parses as an Oid is treated as a list value; anything else as an
            // attribute token. The right check above covers both paths.
            if (Oid.TryFromToken(attributeToken, _metaModel, out _))
            {
                SetListVisibility(scopeOidToken, attributeToken, visible);
            }
            else
            {
                SetVisibilityForAttribute(scopeOidToken, attributeToken, visible);
            }
        }

        /// <summary>
        /// Public entry that does its own right and ownership check through GetEditableScope, so
        /// callers need no prior check.
        /// </summary>
        public void SetListVisibility(string scopeOidToken, string listValueOidToken, bool visible)
        {
            var scope = GetEditableScope(scopeOidToken);
            _listValueVisibilityConfiguration.SetVisibility(scope.Scheme, listValueOidToken, visible);
        }

        private static void EnsureScopeOwnsScheme(ScopeForFieldConfiguration scope)
        {
            if (!scope.OwnsScheme)
            {
                throw new DataException("Violation'InheritedSchemeNotEditable");
            }
        }

        private void EnsureManageConfigRight(string scopeOidToken)
        {
            if (!_securityProvider.HasRight(Rights.ManageConfig, scopeOidToken))
            {
                throw new SecurityException("Violation'Security'InsufficientRights");
            }
        }

        /// <summary>
        /// Checks the ManageConfig right on the scope before loading it, then that it owns its
        /// scheme, and returns it.
        /// </summary>
        private ScopeForFieldConfiguration GetEditableScope(string scopeOidToken)
        {
            EnsureManageConfigRight(scopeOidToken);
            var scope = GetScope(scopeOidToken);
            EnsureScopeOwnsScheme(scope);
            return scope;
        }

        private IEnumerable<IAssetType> GetProjectAssetTypes()
        {
            return AssetTypeCatalog.ProjectAssetTypeTokens.Select(token => _metaModel.GetAssetType(token));
        }

        public string GetInitialSelectedScope(IEnumerable<ScopeForSelectList> validScopes)
        {
            // Prefers the primary scope context when project workspaces are licensed, otherwise
            // the root scope, but only if that scope is in validScopes and open. Otherwise the
            // first open scope is used. A preferred scope that is listed but closed, followed by
            // an open S2, gives S2's token; no open scope gives an empty string.
            var scopeOidToken = VisibilityExtensions.IsFeatureVisible(ElviRa.Licensing.NamedFeatures.ProjectWorkspaces)
                ? _contextManager.PrimaryScopeContextToken
                : _contextManager.RootScopeToken;

            var initialSelectedProject = validScopes.FirstOrDefault(s => s.OidToken == scopeOidToken && !s.Closed);

            if (initialSelectedProject == null)
            {
                initialSelectedProject = validScopes.FirstOrDefault(s => !s.Closed);
                scopeOidToken = initialSelectedProject?.OidToken;
            }

            return scopeOidToken ?? string.Empty;
        }

        public ScopeForFieldConfiguration GetInitiallySelectedProject(string scopeOidToken)
        {
            // When IsNotNull rejects the token, a placeholder showing "Not available" is returned
            // instead of a database lookup.
            return scopeOidToken.IsNotNull()
                 ? GetScope(scopeOidToken)
                 : new ScopeForFieldConfiguration() { DisplayName = "Not available" };
        }

        /// <summary>
        /// Adds or removes the attribute token in the scheme's ImportantFields values; nothing is
        /// saved here, so callers save the asset.
        /// </summary>
        private void SetImportantness(StandardAsset schemeAsset, string attributeToken, bool isImportant)
        {
            var importantAttribute = schemeAsset.AssetType.GetAttributeDefinition("ImportantFields");
            if (isImportant)
            {
                schemeAsset.AddAttributeValue(importantAttribute, attributeToken);
            }
            else
            {
                schemeAsset.RemoveAttributeValue(importantAttribute, attributeToken);
            }
        }

        public void SetImportantness(string scopeOidToken, string attributeToken, bool isImportant)
        {
            // A null or empty scope token is ignored silently, with no right check and no save.
            if (string.IsNullOrEmpty(scopeOidToken))
            {
                return;
            }
            var scope = GetEditableScope(scopeOidToken);
            // The asset is built from the scheme oid, so the change is written to the scope's
            // scheme rather than the scope itself.
            var asset = new StandardAsset(scope.Scheme);
            SetImportantness(asset, attributeToken, isImportant);
            var services = Locator.Resolve<IServices>();
            services.Save(asset);
        }

        private void SetIsRequiredAtClose(StandardAsset schemeAsset, bool isRequiredAtClose)
        {
            var isRequiredAtCloseAttribute = schemeAsset.AssetType.GetAttributeDefinition("IsRequiredAtClose");
            schemeAsset.SetAttributeValue(isRequiredAtCloseAttribute, isRequiredAtClose);
        }

        public void SetIsRequiredAtClose(string scopeOidToken, bool isRequiredAtClose)
        {
            if (string.IsNullOrEmpty(scopeOidToken))
            {
                return;
            }
            var scope = GetEditableScope(scopeOidToken);
            var asset = new StandardAsset(scope.Scheme);
            SetIsRequiredAtClose(asset, isRequiredAtClose);
            var services = Locator.Resolve<IServices>();
            services.Save(asset);
        }

        /// <summary>
        /// Applies per-scope edits through one save batch. Each payload's scope is checked for
        /// right and scheme ownership first, so a failing scope throws before this method updates
        /// visibility or executes the batch. Required-at-close, importance and list-value changes
        /// go onto a StandardAsset over the scheme and are queued. Attribute visibility for all
        /// scopes is then sent in a single call and logged per attribute, and the batch executes
        /// last.
        /// </summary>
        public void UpdateMultipleFieldConfiguration(List<FieldConfigurationPayloadModel> fieldConfigs)
        {
            var services = Locator.Resolve<IServices>();
            var batchSave = services.SaveBatch(SaveReason.SaveAsset, "ProjectFields Update");
            // Maps scope key to scheme oid, with the first entry kept; used below to log
            // visibility changes against the matching scheme.
            var scopeSchemeMap = new Dictionary<int, Oid>();

            foreach (var g in fieldConfigs)
            {
                var scopeOidToken = g.Scope;
                var scope = GetEditableScope(scopeOidToken);
                var scopeScheme = scope.Scheme;
                var asset = new StandardAsset(scopeScheme);
                var scopeKey = (int) _oidBuilder.BuildOidWith(scopeOidToken).Key;

                if (!scopeSchemeMap.ContainsKey(scopeKey))
                {
                    scopeSchemeMap.Add(scopeKey, scopeScheme);
                }

                // Null means this payload leaves IsRequiredAtClose unchanged.
                if (g.IsRequiredAtClose != null)
                {
                    SetIsRequiredAtClose(asset, (bool)g.IsRequiredAtClose);
                    batchSave.SaveAsset(asset);
                }

                foreach (var importantness in g.Importantness)
                {
                    SetImportantness(asset, importantness.Key, importantness.Value);
                    batchSave.SaveAsset(asset);
                }

                foreach (var visibility in g.ListVisibility)
                {
                    _listValueVisibilityConfiguration.SetVisibility(asset, visibility.Key, visibility.Value);
                    batchSave.SaveAsset(asset);
                }
            }

            // Only payloads with visibility entries are included; two such payloads for the same
            // scope make ToDictionary throw on the duplicate key.
            var updatedVisibilityAttributes = fieldConfigs.Where(f=>f.Visibility.HasItems()).ToDictionary(item => (int) _oidBuilder.BuildOidWith(item.Scope).Key, value => value.Visibility);

            if (updatedVisibilityAttributes.HasItems())
            {
                _visibilityConfigurationService.SetVisiblity(updatedVisibilityAttributes);

                updatedVisibilityAttributes.ForEach(item =>
                {
                    var vizDictionary = item.Value;
                    foreach (var attributeToken in vizDictionary)
                    {
                        // Every key here comes from a payload handled in the loop above, so the
                        // map lookup finds its scheme.
                        _visiblityActivityLogger.SaveActivity(_contextManager.MemberContext, scopeSchemeMap[item.Key], _metaModel.GetAttributeDefinition(attributeToken.Key), attributeToken.Value);
                    }
                });
            }

            batchSave.Execute();
        }
    }
}
