using System;
using ElviRa.Localization;
using ElviRa.Web.Predicates;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;

namespace ElviRa.Web.TitleBuilders {
    /// <summary>
    /// Builds the title of an asset based on the type of the asset.
    /// This title builder is the DEFAULT TITLE BUILDER when no title builder is specified.
    /// </summary>
    [Settings(typeof(TitleBuilderSettings))]
    public class AssetTypeTitleBuilder : TitleBuilder {
        /// <summary>
        /// Uses the asset type's display name as a localization key.
        /// </summary>
        protected override string Resolve() {
            return Global.Loc.Resolve(Asset.AssetType.DisplayName);
        }
    }
    [Settings(typeof(SimpleTitleBuilderSettings))]
    public class SimpleTitleBuilder : TitleBuilder {

        protected new ISimpleTitleBuilderSettings Settings {
            get { return (ISimpleTitleBuilderSettings) base.Settings; }
        }
        protected override string Resolve() {
            return Global.Loc.Resolve(Settings.Title);
        }
    }
    /// <summary>
    /// Allows users to conditionally specify the a title for an Asset page, using
    /// Predicate evaluations to determine the correct title.
    /// </summary>
    [Settings(typeof(PredicateTitleBuilderSettings))]
    public class PredicateTitleBuilder : TitleBuilder {
        protected new IPredicateTitleBuilderSettings Settings {
            get { return (IPredicateTitleBuilderSettings)base.Settings; }
        }

        /// <summary>
        /// Predicates are tried in order and the first that holds picks the nested builder; with no
        /// match the result is null.
        /// </summary>
        protected override string Resolve() {
            foreach (IPredicateTitleSettings predsettings in Settings.Predicates) {
                PredicateArguments parameters = new PredicateArguments();
                parameters.Asset = Asset;
                if (Predicate.EvaluateToken(predsettings.Value, parameters)) {
                    return TitleBuilder.Resolve(predsettings.Builder, Asset);
                }
            }
            return null;
        }
    }
}
