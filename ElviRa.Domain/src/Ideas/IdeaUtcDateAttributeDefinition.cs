/*
 * Reads an Ideas date stored as text and returns it as a UTC DateTime.
 */
using System;
using System.Globalization;
using ElviRa.Meta;

namespace ElviRa.Domain.Ideas {
    public class IdeaUtcDateAttributeDefinition : IdeaAttributeDefinition {

        internal IdeaUtcDateAttributeDefinition(IdeaMetaModel metaModel, IdeaAssetType assetType, string name) : base(metaModel, assetType, name, AttributeType.Date, true, false, false, false, name) {
        }

        internal override object SelectValue(IdeaSelectContext ctx) {
            var s = base.SelectValue(ctx) as string;
            // A missing value, a non-string value and an empty string all yield DB.Null.
            if(string.IsNullOrEmpty(s)){
                return DB.Null;
            }
            var date = Parse(s);
            // DateTime.MinValue is treated as no date and also returns DB.Null.
            return date == DateTime.MinValue ? DB.Null : date;
        }

        private static DateTime Parse(string s) {
            // Parsed with the invariant culture; text without an offset is taken as UTC, and the
            // result is kept in UTC.
            return DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        }
    }
}
