/*
 * Serves the global (scope-less) field configuration and applies visibility and requiredness
 * changes at that level. Configurations for the global asset types are built once and kept in the
 * instance. Every change method first checks the ManageConfig privilege and throws a
 * SecurityException without it.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Visibility;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.Visibility
{
    public class GlobalFieldConfigurationService : IGlobalFieldConfigurationService
    {
        private readonly IMetaModel _metaModel;
        private readonly AssetTypeConfigurationBuilder _configurationBuilder;
        private readonly IVizConfigUpdater _visibilityConfigurationService;
        private readonly IRequiredAttributeDefinitionService _requiredAttributeDefinitionService;
        private readonly ISecurityProvider _security;
        /// <summary>
        /// Cached configurations. The cache is reloaded in GetConfiguration whenever it is empty.
        /// </summary>
        private IEnumerable<IAssetTypeConfiguration> _configuration = Enumerable.Empty<IAssetTypeConfiguration>();

        public GlobalFieldConfigurationService(IMetaModel metaModel, AssetTypeConfigurationBuilder configurationBuilder, IVizConfigUpdater visibilityConfigurationService, IRequiredAttributeDefinitionService requiredAttributeDefinitionService, ISecurityProvider security)
        {
            _metaModel = metaModel;
            _configurationBuilder = configurationBuilder;
            _visibilityConfigurationService = visibilityConfigurationService;
            _requiredAttributeDefinitionService = requiredAttributeDefinitionService;
            _security = security;
        }

        public FieldConfiguration GetConfiguration()
        {
            if (!_configuration.Any())
            {
                _configuration = ReadConfiguration();
            }

            // Both flags come from the same ManageConfig privilege, so they are always equal here.
            var schemeIsEditable = _security.HasPrivilege("ManageConfig");
            var requirednessIsEditable = _security.HasPrivilege("ManageConfig");
            // Global configuration has no scheme management, owner or scheme token, so these are
            // false and empty.
            return new FieldConfiguration(_configuration, schemeIsEditable, requirednessIsEditable, false, string.Empty, string.Empty);
        }

        private IEnumerable<IAssetTypeConfiguration> ReadConfiguration()
        {
            var assetTypes = GetGlobalAssetTypes();
            // A null scope selects global visibility, and ToList fixes the result so the cache
            // does not rebuild on each enumeration.
            return assetTypes.Select(assetType => _configurationBuilder.GetConfigurationFor(assetType, null)).ToList();
        }

        public void SetVisibility(string attributeToken, bool visible)
        {
            EnsureManageConfigPrivilege();
            var attribute = _metaModel.GetAttributeDefinition(attributeToken);
            // Only hiding is checked, against the global ambit; making an attribute visible is
            // never refused here.
            if (!visible && !attribute.IsValidToHideRightNow(Ambit.Global))
            {
                throw new DataException("Violation'RequiredFieldHidden");
            }

            // A null scheme argument targets the global visibility setting.
            _visibilityConfigurationService.SetVisiblity(null, attributeToken, visible);
        }

        public void SetRequiredness(string attributeToken, bool required)
        {
            EnsureManageConfigPrivilege();

            var attribute = _metaModel.GetAttributeDefinition(attributeToken);
            if (required)
            {
                _requiredAttributeDefinitionService.MakeRequired(attribute);
                // After an attribute is made required, its visibility is reset with true for the
                // same token.
                _visibilityConfigurationService.ResetVisiblity(attributeToken, true);
            }
            else
            {
                _requiredAttributeDefinitionService.MakeOptional(attribute);
            }
        }

        public void SetImportantness(string attributeToken, bool flag) { }

        private void EnsureManageConfigPrivilege()
        {
            if (!_security.HasPrivilege("ManageConfig"))
            {
                throw new SecurityException("Violation'Security'InsufficientPrivileges");
            }
        }

        private IEnumerable<IAssetType> GetGlobalAssetTypes()
        {
            // One asset type per token in AssetTypeCatalog.GlobalAssetTypeTokens, resolved lazily
            // on enumeration.
            return AssetTypeCatalog.GlobalAssetTypeTokens.Select(token => _metaModel.GetAssetType(token));
        }
    }
}
