using System;
using ElviRa.Meta;

namespace ElviRa.Web.DomainServices
{
    /// <summary>
    /// Saves a single attribute change on an asset by its Oid token.
    /// </summary>
    public class AssetService : IAssetService
    {
        private readonly IMetaModel _meta;
        private readonly IServices _services;

        public AssetService(IMetaModel meta, IServices services)
        {
            _meta = meta;
            _services = services;
        }

        /// <summary>
        /// Update asset with provided value.
        /// </summary>
        /// <param name="oidToken">Asset to update</param>
        /// <param name="name">Attribute name to update</param>
        /// <param name="value">Value to update to</param>
        public void UpdateAsset(string oidToken, string name, object value)
        {
            var oid = Helper.ToOid(oidToken);
            // A fresh asset carries only the one set attribute, so only that value is sent to the
            // save.
            var asset = new StandardAsset(oid);

            var attr = _meta.GetAttributeDefinition(name);

            asset.SetAttributeValue(attr, value);

            // The save message names the attribute by its localized display name, for example
            // Status updated.
            var msg = string.Format("{0} updated", Global.Loc.Resolve(attr.DisplayName));

            _services.Save(asset, msg);
        }
    }
}
