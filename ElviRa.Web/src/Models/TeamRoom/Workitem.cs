/*
 * Holds primary workitem data for a team room, read through attribute mapping, with Iteration and
 * Status marked writeable. The raw Estimate string is turned into a presence flag, a number that
 * defaults to zero, and a display string with at most two decimals. Detail and hover URLs come
 * from a URL resolver cached on first use. Icon markup uses the asset type from the oid, or from
 * GetAssetType when the oid is null, together with AssetState.
 */
using System;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.TeamRoom
{
    [AssetType("PrimaryWorkitem")]
    public class Workitem : DTO
    {
        private IUrlResolver _urlResolver;

        [AttributeDefinition]
        public string Name { get; set; }

        [AttributeDefinition("IsDeleted")]
        public bool IsDeleted { get; set; }

        [AttributeDefinition("IsClosed")]
        public bool IsClosed { get; set; }

        [AttributeDefinition("AssetState")]
        public AssetState AssetState { get; set; }

        [AttributeDefinition("Timebox", IsWriteable = true)]
        public virtual string Iteration { get; set; }

        [AttributeDefinition("ChangeDate")]
        public DateTime ChangeDate { get; set; }

        /// <summary>
        /// The raw string is kept as read, and HasEstimate, EstimateNumericValue and Estimate each
        /// interpret it on every access.
        /// </summary>
        [AttributeDefinition("Estimate")]
        public string RawEstimate { get; set; }

        /// <summary>
        /// Null, empty or whitespace-only text counts as no estimate, but non-numeric text still
        /// counts as present.
        /// </summary>
        public bool HasEstimate
        {
            get
            {
                return !string.IsNullOrWhiteSpace(RawEstimate);
            }
        }

        public double EstimateNumericValue
        {
            get
            {
                // Null or unparseable text gives 0. TryParse here uses the current culture's
                // number format.
                if (!double.TryParse(RawEstimate, out double result))
                {
                    result = 0D;
                }

                return result;
            }
        }

        public string Estimate
        {
            get
            {
                // Null or unparseable text shows as an empty string, unlike EstimateNumericValue,
                // which gives 0.
                if (!double.TryParse(RawEstimate, out double result))
                {
                    return "";
                }

                // Rounds to at most two decimals and drops trailing zeros: 3.456 shows as 3.46,
                // 2.50 as 2.5, and 5 as 5.
                return string.Format("{0:0.##}", result);
            }
        }

        [AttributeDefinition("Status", IsWriteable = true)]
        public virtual string Status { get; set; }

        [AttributeDefinition("Team")]
        public virtual string Team { get; set; }

        [AttributeDefinition("Scope")]
        public virtual string Scope { get; set; }

        [AttributeDefinition("EffectiveAssetState")]
        public string EffectiveAssetState { get; set; }

        public string DetailUrl
        {
            get
            {
                return UrlResolver.DetailPath(OidToken);
            }
        }

        public string HoverUrl
        {
            get
            {
                return UrlResolver.HoverPath(OidToken);
            }
        }

        /// <summary>
        /// The resolver is looked up once and then shared by DetailUrl and HoverUrl.
        /// </summary>
        protected IUrlResolver UrlResolver
        {
            get
            {
                if (_urlResolver == null)
                {
                    _urlResolver = Locator.Resolve<IUrlResolver>();
                }

                return _urlResolver;
            }
        }
        
        public string IconMarkup
        {
            get
            {
                // The icon service is resolved on each read, unlike the cached URL resolver.
                IAssetIconService assetIconService = Locator.Resolve<IAssetIconService>();
                Oid oid = Helper.ToOid(OidToken);
                // A null oid falls back to GetAssetType, and otherwise the type comes from the oid
                // itself. AssetState is passed along with the type token.
                IAssetType assetType = oid.IsNull ? GetAssetType() : oid.AssetType;
                return assetIconService.GetAssetIconMarkup(assetType.Token, AssetState);
            }
        }
    }
}
