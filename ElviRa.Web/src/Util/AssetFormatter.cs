/*
 * Turns an asset attribute's value into display text chosen by the attribute definition's type.
 * Both FormatString overloads reduce their input to a value and a definition and hand them to
 * _FormatString. That method switches on AttributeType: numerics go through FormatNumeric with a
 * format picked from the definition token, dates go through DB.DateTime, and text, long text and
 * booleans go through Loc.Resolve where localization applies.
 */
using System;
using static ElviRa.Web.Global;
using static ElviRa.DB;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Util {
    public class AssetFormatter {
        /// <summary>
        /// When the asset has no such attribute, a null value is still formatted by the
        /// definition's type rather than rejected.
        /// </summary>
        public string FormatString(Asset asset, IAttributeDefinition definition) {
            object val = null;
            IAttribute at = asset.GetAttribute(definition);
            if (at != null) {
                val = at.Value;
            }
            return _FormatString(val, definition);
        }

        /// <summary>
        /// Value and definition both come from the attribute itself, so attrib must not be null.
        /// </summary>
        public string FormatString(IAttribute attrib) {
            return _FormatString(attrib.Value, attrib.Definition);
        }

        private string _FormatString(object val, IAttributeDefinition definition) {
            switch (definition.AttributeType) {
                case AttributeType.Numeric:
                    // Count aggregates format as whole numbers; other numerics get an empty format
                    // string.
                    return FormatNumeric(GetNumericFormatByAttributeDefinition(definition.Token), val);
                case AttributeType.Date:
                    return new DB.DateTime(val).ToString();
                case AttributeType.Text:
                    // State codes are localized through a "StateCode'" prefixed key, and a null
                    // value gives an empty string.
                    if (definition.Token.EndsWithOrdinal("State.Code")) {
                        var testval = new Str(val);
                        return testval.IsNull ? string.Empty : Loc.Resolve("StateCode'" + (string)testval);
                    }
                    if (definition.Token.EndsWithOrdinal("AttributeType")) {
                        // A missing text value gives an empty string here.
                        return val == null ? string.Empty : Loc.Resolve(val.ToString());
                    }
                    return val == null ? string.Empty : val.ToString();
                case AttributeType.LongText:
                    var str = new Str(val);
                    return str.IsNull ? string.Empty : Loc.Resolve((string)str);
                case AttributeType.Boolean:
                    var bitValue = new Bit(val);
                    // Null and false both resolve as false.
                    var boolStr = bitValue.HasValueAndIsTrue;
                    return Loc.Resolve(boolStr.ToString());
                default:
                    return val.ToString();
            }
        }
        
        /// <summary>
        /// Passes a null format on to Real.ToString.
        /// </summary>
        public string FormatNumeric(object val) {
            return FormatNumeric(null, val);
        }

        public string FormatNumeric(string format, object val) {
            return new Real(val).ToString(format);
        }

        /// <summary>
        /// Suffixes are matched ordinally, so "Defect@Count" gets "0" while "Defect@count" gets the
        /// empty format.
        /// </summary>
        public static string GetNumericFormatByAttributeDefinition(string token) {
            if (token.EndsWithOrdinal("@Count") || token.EndsWithOrdinal("@DistinctCount"))
                return "0";
            return string.Empty;
        }
    }
}
