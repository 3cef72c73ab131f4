/*
 * Restores deleted assets and describes assets for display. Each method first resolves an oid
 * token against the meta model. Undelete runs the asset type's own Undelete operation.
 * AssetDetailFor reports the asset type's display name and, when the type has a Scope.Name
 * attribute, that attribute's label and its retrieved value.
 */
using ElviRa.Meta;
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices
{
    public class AssetRecoveryService : IAssetRecoveryService
    {
        private readonly IServices _services;
        private readonly IMetaModel _meta;
        private readonly IDataRetriever _retriever;

        public AssetRecoveryService(IServices services, IMetaModel meta, IDataRetriever retriever)
        {
            _services = services;
            _meta = meta;
            _retriever = retriever;
        }

        public void Undelete(string oidToken)
        {
            // Each call resolves the token again, so the service holds no per-asset state between
            // calls.
            Oid oid = Oid.FromToken(oidToken, _meta);
            IOperation undelete = oid.AssetType.GetOperation("Undelete");
            undelete.Execute(oid, _services, "Undelete");
        }

        public AssetDetail AssetDetailFor(string oidToken)
        {
            Oid oid = Oid.FromToken(oidToken, _meta);
            IAttributeDefinition attrDef;
            // For a type without Scope.Name, ScopeName and ScopeValue stay empty strings and only
            // Type is filled.
            bool hasAttr = oid.AssetType.TryGetAttributeDefinition("Scope.Name", out attrDef);

            string scopeName = string.Empty;
            string scopeValue = string.Empty;

            if (hasAttr)
            {
                scopeValue = _retriever.RetrieveValue(oid, attrDef).ToString();
                scopeName = attrDef.DisplayName;
            }

            return new AssetDetail()
            {
                ScopeName = scopeName,
                ScopeValue = scopeValue,
                Type = oid.AssetType.DisplayName
            };
        }
    }
}
