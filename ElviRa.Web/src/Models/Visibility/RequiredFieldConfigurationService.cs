/*
 * Reads and changes which attributes are required. It builds required-field configurations for the
 * catalog's asset types and caches them per instance, reports them with editability based on the
 * ManageConfig privilege, and makes attributes required or optional after checking that privilege.
 * Visibility is reset when an attribute becomes required.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Security;
using ElviRa.Visibility;

namespace ElviRa.Web.Models.Visibility
{
    public class RequiredFieldConfigurationService : IRequiredFieldConfigurationService
    {
        private readonly IMetaModel _metaModel;
        private readonly AssetTypeConfigurationBuilder _configurationBuilder;
        private readonly IVizConfigUpdater _visibilityConfigurationService;
        private readonly IRequiredAttributeDefinitionService _requiredAttributeDefinitionService;
        private readonly ISecurityProvider _security;

        public RequiredFieldConfigurationService(
            IMetaModel metaModel,
            AssetTypeConfigurationBuilder configurationBuilder,
            IVizConfigUpdater visibilityConfigurationService,
            IRequiredAttributeDefinitionService requiredAttributeDefinitionService,
            ISecurityProvider security)
        {
            _metaModel = metaModel;
            _configurationBuilder = configurationBuilder;
            _visibilityConfigurationService = visibilityConfigurationService;
            _requiredAttributeDefinitionService = requiredAttributeDefinitionService;
            _security = security;
        }

        /// <summary>
        /// Empty until the first GetConfiguration call. An empty result is never kept, so if no
        /// type has fields the read repeats on every call.
        /// </summary>
        private IEnumerable<IAssetTypeConfiguration> _configuration = Enumerable.Empty<IAssetTypeConfiguration>();

        public FieldConfiguration GetConfiguration()
        {           
            if (!_configuration.Any())
            {
                _configuration = ReadConfiguration();
            }

            var isEditor = _security.HasPrivilege("ManageConfig");
            // The scheme is always editable here. Requiredness is editable only with the ManageConfig
            // privilege; there is no scheme to manage, so the owner and scheme values are empty.
            return new FieldConfiguration(_configuration, true, isEditor, false, string.Empty, string.Empty);
        }

        private IEnumerable<IAssetTypeConfiguration> ReadConfiguration()
        {
            // Union drops tokens found in both lists, and each remaining token is resolved to an
            // asset type through the metamodel.
            var assetTypes = AssetTypeCatalog.ProjectAssetTypeTokens.Union(AssetTypeCatalog.GlobalAssetTypeTokens).Select(token => _metaModel.GetAssetType(token));

            var configs = from assetType in assetTypes
                select _configurationBuilder.GetRequiredFieldsConfigurationFor(assetType);

            // ToList runs the query now, so the cached result is not re-evaluated. Asset types
            // with no fields are dropped.
            return configs.Where(config => config.Fields.Any()).ToList();
        }

        /// <summary>
        /// Throws SecurityException without ManageConfig before any change is made.
        /// </summary>
        public void SetRequiredness(string attributeToken, bool required)
        {
            EnsureManageConfigPrivilege();
            var attr = _metaModel.GetAttributeDefinition(attributeToken);
            if (required)
            {
                _requiredAttributeDefinitionService.MakeRequired(attr);
                // Visibility is reset only when an attribute becomes required; making one optional
                // leaves visibility as it is.
                _visibilityConfigurationService.ResetVisiblity(attributeToken, true);
            }
            else
            {
                _requiredAttributeDefinitionService.MakeOptional(attr);
            }
        }
        
        private void EnsureManageConfigPrivilege()
        {
            if (!_security.HasPrivilege("ManageConfig"))
            {
                throw new SecurityException("Violation'Security'InsufficientPrivileges");
            }
        }
    }
}
