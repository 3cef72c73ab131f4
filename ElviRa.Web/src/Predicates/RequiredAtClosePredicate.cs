/*
 * True only when the RequiredAtClose feature toggle is on and the asset's required-at-close
 * attribute is true. The attribute is read only after the toggle check passes.
 */
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;

namespace ElviRa.Web.Predicates
{
    public class RequiredAtClosePredicate : Predicate
    {
        public override bool Evaluate(PredicateArguments args)
        {
            return Locator.Resolve<FeatureToggles>().IsRequiredAtCloseEnabled && (bool) args.Asset.GetAttributeValue(Helper.RequiredAtCloseAttribute(args.Asset.AssetType));
        }
    }
}
