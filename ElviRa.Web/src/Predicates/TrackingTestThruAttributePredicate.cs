/*
 * Compares an effort-tracking level with the configured level. The asset type checked is that of
 * the oid held in a configured attribute of the argument asset. NeededAttributes lists that
 * attribute so callers load it before Evaluate reads it.
 */
using System;
using ElviRa.ServiceLocator;
using ElviRa.Web.Util;

namespace ElviRa.Web.Predicates
{
    public class TrackingTestThruAttributePredicate : Predicate
    {
        private AttributeSelection _neededattribs;

        public override AttributeSelection NeededAttributes
        {
            get
            {
                // Built on first access and then reused, so later changes to the
                // AttributeDefinition setting do not reach it.
                if (_neededattribs == null)
                {
                    _neededattribs = new AttributeSelection();
                    _neededattribs.Add(AttributeDefinition);
                }

                return _neededattribs;
            }
        }

        private TrackingLevel Value
        {
            get
            {
                // Case-insensitive parse on each access; an unknown level name throws.
                return (TrackingLevel)Enum.Parse(typeof(TrackingLevel), Config["Value"].Value, true);
            }
        }

        private IAttributeDefinition AttributeDefinition
        {
            get
            {
                return Meta.GetAttributeDefinition(Config["AttributeDefinition"].Value);
            }
        }

        public override bool Evaluate(PredicateArguments args)
        {
            IAttribute val = args.Asset.GetAttribute(AttributeDefinition);
            var assetOid = (Oid)val.Value;

            // A null oid means nothing is referenced, so the answer is false without consulting
            // tracking settings.
            if (assetOid.IsNull)
            {
                return false;
            }

            // The level is looked up for the referenced asset's type, not for the type of the
            // argument asset.
            TrackingLevel effortLevel = TrackingInfo.GetTrackingLevel(assetOid.AssetType);
            return effortLevel == Value;
        }

        private IEffortTrackingSettingManager TrackingInfo
        {
            get
            {
                return Locator.Resolve<IEffortTrackingSettingManager>();
            }
        }
    }
}
