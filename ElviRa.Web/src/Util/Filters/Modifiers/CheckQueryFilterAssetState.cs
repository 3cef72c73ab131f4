/*
 * Gates one filter value on another filter's asset states. When "contains Proposed" equals the
 * configured polarity, the gated loader's value passes through; otherwise "-" is returned.
 */
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Renderers;
using ElviRa.Web.Predicates;
using ElviRa.Web.Filters.Modifiers;

namespace ElviRa.Web.Util.Filters.Modifiers
{
    public class CheckQueryFilterAssetState : BaseModifier
    {
        readonly IFilterValueLoader _gatedLoader;
        readonly bool _checkpolarity=false;
        public CheckQueryFilterAssetState(BaseModifier.Configuration configuration, IFilterValueLoader gatedLoader) : base(configuration)
        {
            _gatedLoader = gatedLoader;
            _checkpolarity = configuration.CheckPolarity;
        }

        protected override string GetValue(IFilterValueLoader resolver)
        {   
            
            var rawAssetStates = resolver.LoadValue();
            // Null or "-" means no states, so the Proposed check is false. For example,
            // "Future,Proposed" with polarity true returns the gated value, and with polarity
            // false returns "-".
            var strAssetStates = (rawAssetStates == null || rawAssetStates == "-") ? new string[0] : rawAssetStates.Split(',');
            // Each part is parsed as an AssetState name or number, and a part that matches neither
            // throws. The parse is lazy, so parts after the first Proposed are never parsed.
            var assetStates = strAssetStates.Select(assetState=>(AssetState)System.Enum.Parse(typeof(AssetState),assetState));
            var isProposedState = assetStates.Any(assetState => assetState==AssetState.Proposed);
            if (isProposedState == _checkpolarity)
            {
                return _gatedLoader.LoadValue();
            }
            
            return "-";
        }
    }
}
