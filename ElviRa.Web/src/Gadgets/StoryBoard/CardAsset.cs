/*
 * Wraps an Asset for rendering as a storyboard card. The caller sets the presentation values such
 * as colors, the field column results and the tracking flags. The read-only properties read
 * straight from the wrapped asset. Card aging compares two history-derived ages with thresholds.
 * Column age is measured against a per-column threshold and cycle age against the cycle range
 * threshold. The public static *AttributeDefinition methods build the same definitions the age
 * properties read, so a query can select them before cards are built. A threshold of zero or less
 * means none; an age is near from 75% to 100% of its threshold and over above it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Domain.Enumerations;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Helpers;
using ElviRa.Web.Util;
using ElviRa.Web.Util.ColumnSelection;

namespace ElviRa.Web.Gadgets.StoryBoard {
    public class CardAsset {
        private readonly Asset _asset;
        private readonly IAttributeDefinition _columnByRelation;
        private readonly IDictionary<string, int> _thresholds;
        private readonly ICycleRange _cycleRange;

        /// <summary>
        /// With this constructor thresholds and cycle range stay null, so both thresholds read as 0
        /// and no near or over state can occur.
        /// </summary>
        public CardAsset(Asset asset, IAttributeDefinition columnByRelation) {
            _asset = asset;
            _columnByRelation = columnByRelation;
        }

        public CardAsset(Asset asset, IAttributeDefinition columnByRelation, IDictionary<string, int> thresholds, ICycleRange cycleRange) 
            : this(asset, columnByRelation) {
            _thresholds = thresholds;
            _cycleRange = cycleRange;
        }

        /// <summary>
        /// Lets a CardAsset be passed wherever an Asset is expected, handing back the wrapped
        /// instance.
        /// </summary>
        public static implicit operator Asset(CardAsset cardAsset) {
            return cardAsset._asset;
        }

        public string Color { get; set; }
        public string ListTypeColor { get; set; }
        public bool HasListTypeColor => !string.IsNullOrEmpty(ListTypeColor);
        public UIColumnResult CardHeader { get; set; }
        public UIColumnResult Left { get; set; }
        public UIColumnResult Right { get; set; }
        public UIColumnResult Tab { get; set; }
        public string ToolTip { get; set; }
        public bool IsTrackingEnabled { get; set; }
        public bool IsCardAgingEnabled { get; set; }
        public IAssetType Type => _asset.AssetType;
        public string OidToken => _asset.Oid.Token;
        public bool IsReadOnly => Helper.IsReadOnly(_asset);
        public bool IsClosed => Helper.IsClosed(_asset);
        public bool IsDeleted => Helper.IsDeleted(_asset);
        public string Number => (string)_asset.GetAttributeValue("Number");
        public string Name => Helper.GetAssetName(_asset);
        public bool HasColor => !string.IsNullOrEmpty(Color);
        public IAttribute Title => _asset.GetAttribute("Name");
        public IAttribute Owners => _asset.GetAttribute("Owners");
        public IAttribute ToDo => _asset.GetAttribute("ToDo");
        public string Scheme => _asset.GetAttributeValue("Scope.Scheme").ToString();
        public string Rank => _asset.GetAttributeValue(_asset.AssetType.DefaultOrderByAttribute).ToString();
        /// <summary>
        /// Falls back to Oid.Null when the relation has no value, which makes HasColumn false.
        /// </summary>
        public Oid ColumnOid => _asset.GetAttributeValueOrDefault(_columnByRelation, Oid.Null);
        public bool HasColumn => !ColumnOid.IsNull;
        private static bool IsThresholdDefined(double threshold) => threshold > 0.0;
        /// <summary>
        /// E.g. with threshold 8, an age of 6 to 8 is near, 9 is over, and 5 is neither.
        /// </summary>
        private static bool IsNear(double age, double threshold) => (0.75 * threshold) <= age && age <= threshold;
        private static bool IsOver(double age, double threshold) => age > threshold;

        /// <summary>
        /// Sums the asset's history for its current column; 0 when the value is absent.
        /// </summary>
        public double ColumnAge => _asset.GetAttributeValueOrDefault<double>(ColumnAgeAttributeDefinition(_columnByRelation), 0);

        public static IAttributeDefinition ColumnAgeAttributeDefinition(IAttributeDefinition columnByRelation) {
            // A null relation yields a null definition instead of building a token.
            return columnByRelation == null ? null : Helper.ToAttributeDefinition(ColumnAgeAttributeToken(columnByRelation));
        }

        private static string ColumnAgeAttributeToken(IAttributeDefinition columnByRelation) {
            var start = columnByRelation.AssetType.Token;
            var name = columnByRelation.Name;
            var reverseName = columnByRelation.ReciprocalRelation.Name;
            // The user's ShowWeekends setting, resolved on each call, picks whether the age counts
            // calendar days or weekdays.
            var dayString = ServiceLocator.Locator.Resolve<IUserSettingsService>().ShowWeekends ? "Days" : "Weekdays";

            // E.g. asset type A, relation R and reciprocal Q with weekends hidden give
            // "A.History[AssetState!='Closed';R.Now.Q=$].Weekdays.@Sum".
            return String.Format("{0}.History[AssetState!='Closed';{1}.Now.{2}=$].{3}.@Sum", start, name, reverseName, dayString);
        }

        public double ColumnThreshold {
            get {
                // Thresholds are keyed by column oid token; with no dictionary or no entry the
                // result is 0, which IsThresholdDefined treats as no threshold.
                return (_thresholds != null && _thresholds.ContainsKey(ColumnOid.Token)) ? _thresholds[ColumnOid.Token] : 0;
            }
        }

        public bool HasColumnThreshold => IsThresholdDefined(ColumnThreshold);
        public bool IsNearColumnAge => HasColumn && HasColumnThreshold && IsNear(ColumnAge, ColumnThreshold);
        public bool IsOverColumnAge => HasColumn && HasColumnThreshold && IsOver(ColumnAge, ColumnThreshold);

        public double CycleAge => _asset.GetAttributeValueOrDefault<double>(CycleAgeAttributeDefinition(_columnByRelation), 0);

        public bool HasCycleAge => CycleAge > 0;

        public static IAttributeDefinition CycleAgeAttributeDefinition(IAttributeDefinition columnByRelation) {
            return columnByRelation == null ? null : Helper.ToAttributeDefinition(CycleAgeAttributeToken(columnByRelation));
        }

        private static string CycleAgeAttributeToken(IAttributeDefinition columnByRelation) {
            var start = columnByRelation.AssetType.Token;
            var name = columnByRelation.Name;
            // Cycle age always sums Days, counting the history where the relation falls in the
            // range from $CycleStart up to but not including $CycleEnd.
            return String.Format("{0}.History[AssetState!='Closed';{1}>=$CycleStart;{1}<$CycleEnd].Days.@Sum", start, name);
        }

        /// <summary>
        /// The threshold comes from the cycle range, or 0 when none was given.
        /// </summary>
        public double CycleThreshold => ((_cycleRange == null) ? 0 : _cycleRange.Threshold);
        public bool HasCycleThreshold => IsThresholdDefined(CycleThreshold);
        public bool IsNearCycleAge => (IsInCycle && HasCycleThreshold && IsNear(CycleAge, CycleThreshold));
        public bool IsOverCycleAge => (IsInCycle && HasCycleThreshold && IsOver(CycleAge, CycleThreshold));

        /// <summary>
        /// False when the attribute is not loaded, so cycle warnings then stay off.
        /// </summary>
        public bool IsInCycle => _asset.GetAttributeValueOrDefault(IsInCycleAttributeDefinition(_columnByRelation), false);

        public static IAttributeDefinition IsInCycleAttributeDefinition(IAttributeDefinition columnByRelation) {
            return columnByRelation == null ? null : Helper.ToAttributeDefinition(IsInCycleAttributeToken(columnByRelation));
        }

        private static string IsInCycleAttributeToken(IAttributeDefinition columnByRelation) {
            var start = columnByRelation.AssetType.Token;
            var name = columnByRelation.Name;
            return String.Format("{0}.Is[{1}>=$CycleStart;{1}<$CycleEnd]", start, name);
        }

        public string ColumnAgeAdvisoryText {
            get {
                string advisoryTextString = "Column'Age'" + ColumnAge.InDays();
                if(HasColumnThreshold) {
                    // E.g. age 9 against threshold 8 appends "'over'" and the threshold's InDays
                    // text; with no threshold the key ends after the age.
                    advisoryTextString += (IsOver(ColumnAge, ColumnThreshold) ? "'over'" : (IsNear(ColumnAge, ColumnThreshold) ? "'near'" : "'under'")) + ColumnThreshold.InDays();
                    return advisoryTextString;
                }
                return advisoryTextString;
            }
        }

        /// <summary>
        /// Outside the cycle the key switches to Cycle'Time' and never carries a threshold
        /// comparison.
        /// </summary>
        public string CycleAgeAdvisoryText => IsInCycle
            ? "Cycle'Age'" + CycleAge.InDays() + (HasCycleThreshold ? (IsOver(CycleAge, CycleThreshold) ? "'over'" : (IsNear(CycleAge, CycleThreshold) ? "'near'" : "'under'")) + CycleThreshold.InDays() : "")
            : "Cycle'Time'" + CycleAge.InDays();

        public bool Blocked {
            get {
                // Any count above zero marks the card blocked; the value is converted from
                // whatever type the attribute holds.
                int arbitraryClosedMarker = Convert.ToInt32(_asset.GetAttributeValue(BlockingIssuesIndicator.BlockingIssuesAssetStateClosedCountAttributeName));
                return arbitraryClosedMarker > 0;
            }
        }

        public string OwnerClasses {
            get {
                // Null when the Owners attribute is absent; an owned asset gets one class per
                // owner, and an unowned one the class of the null oid token.
                if(Owners == null) {
                    return null;
                }
                if(Owners.Values.Count != 0) {
                    return string.Join(" ", Owners.Values.Cast<Oid>().Select(oid => Helper.CleanCssString(oid.Token)));
                }
                return Helper.CleanCssString(Oid.Null.Token);
            }
        }

        /// <summary>
        /// Null when Status.Name was not loaded.
        /// </summary>
        public string Status => _asset.TryGetAttributeValue("Status.Name", out object value) ? value.ToString() : null;
        /// <summary>
        /// Empty string when the list attribute has no value; otherwise the value is cast to Oid.
        /// </summary>
        public string ColorByValue(IAttributeDefinition listType) => _asset.TryGetAttributeValue(listType, out object value) ? ((Oid) value).Token : String.Empty;
        /// <summary>
        /// Each inactive state passes an empty string, leaving only the active aging classes.
        /// </summary>
        public string CardAgingClassNames => ClassNames.Build(IsNearColumnAge ? "column-age-warning" : String.Empty, IsOverColumnAge ? "column-age-violated" : String.Empty, IsNearCycleAge ? "cycle-age-warning" : String.Empty, IsOverCycleAge ? "cycle-age-violated" : String.Empty);
        /// <summary>
        /// Cards without a list-type color fall back to color-eggplant.
        /// </summary>
        public string CardIconClassNames => ClassNames.Build("asset-icon", "mr-1", HasListTypeColor ? ListTypeColorPalette.PrefixedColorName(ListTypeColor) : "color-eggplant");
    }
}
