/*
 * Compares the effort-tracking level for the configured asset type with the configured level. Both
 * overloads give the same result.
 */
using System;
using ElviRa.ServiceLocator;
using ElviRa.Web.Util;

namespace ElviRa.Web.Predicates
{
    public class TrackingTestPredicate : Predicate
    {
        private TrackingLevel Value
        {
            get
            {
                // Parsed on every access, ignoring case. An unknown name makes Enum.Parse throw.
                return (TrackingLevel)Enum.Parse(typeof(TrackingLevel), Config["Value"].Value, true);
            }
        }

        private IAssetType AssetType
        {
            get
            {
                return Meta.GetAssetType(Config["AssetTypeToken"].Value);
            }
        }

        public override bool Evaluate(PredicateArguments args)
        {
            return Evaluate();
        }

        public override bool Evaluate()
        {
            TrackingLevel effortLevel = TrackingInfo.GetTrackingLevel(AssetType);
            return effortLevel == Value;
        }

        private IEffortTrackingSettingManager TrackingInfo
        {
            get
            {
                // Resolved from the locator on each use rather than held.
                return Locator.Resolve<IEffortTrackingSettingManager>();
            }
        }
    }
}
