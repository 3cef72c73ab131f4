/*
 * Asset dropdown whose items carry oid tokens as values and which exposes the query's asset type,
 * filter and context tokens for client-side lookups. It counts as licensed only when the query's
 * asset type is visible.
 */
using System;
using ElviRa.Utility;

namespace ElviRa.Web.Filters.Renderers
{
    public class DropDown : BaseDropDown,IClientAssetLookupFilterRenderer
    {
        public DropDown(IFilterMeta meta, Configuration configuration) : base(meta, configuration)
        {
        }

        protected override bool IsLicensed {
            get
            {
                return Global.Visibility.IsVisible(QueryAssetType);
            }
        }
        
        public string AssetTypeToken
            {
            get { return QueryAssetType.Token; }
        }

        public string Filter2Token
        {
            get { return ClientFilterRendererHelpers.Filter2TokenFromQuery(Query); }
        }

        public string FilterContextToken
        {
            get { return Query.FilterContext.Token; }
        }

        protected override Func<Asset, string> Transformer
        {
            get { return Transformers.AssetToOidToken; }
        }
    }
}
