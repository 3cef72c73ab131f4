/*
 * Turns a resolver's stored asset token into the value of one attribute of that asset, so a filter
 * can work with that attribute rather than with the asset itself. The query is changed with this
 * applicator handed to the modifier in place of the resolver, so the value the modifier reads
 * comes from LoadValue. When no asset is selected, the placeholder "-" passes through unchanged.
 */
using System;
using System.Globalization;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Filters.Applicators {
    public class AttributeValueApplicator : DefaultApplicator, IFilterValueLoader {
        private readonly string _attributeToken;

        public AttributeValueApplicator(IFilterResolver resolver, IFilterModifier modifier, string attributeToken) : base(resolver, modifier) {
            _attributeToken = attributeToken;
        }

        public override void ModifyQuery(IQuery2 query) {
            Modifier.ModifyQuery(query, this);
        }

        #region IFilterValueLoader Members

        /// <summary>
        /// Dates become an ISO string, IConvertible values become invariant-culture text, and
        /// anything else uses ToString. An attribute that the fetched asset lacks raises an
        /// exception. Example: a resolver holding "-" or an empty value yields "-" with no lookup.
        /// </summary>
        public virtual string LoadValue() {
            if (string.IsNullOrEmpty(_attributeToken)) {
                throw new InvalidOperationException("AttributeToken cannot be null or empty");
            }
            var attributeDef = Global.MetaModel.GetAttributeDefinition(_attributeToken);
            var ct = Resolver.LoadCurrentValue();

            if (!string.IsNullOrEmpty(ct) && ct != "-") {
                var oid = Oid.FromToken(ct, Global.MetaModel);
                var assetValue = Global.ServicesFrontEnd.Retrieve(oid, attributeDef);
                var attrib = assetValue.GetAttribute(attributeDef);
                if (attrib != null) {
                    // Since there was a request to show DateTime in the format used in Impediments, this approach with property Value was chosen. But ToString always shows time
                    if (attrib.Value != DBNull.Value && attributeDef.AttributeType == AttributeType.Date) {
                        var date = (DateTime)attrib.Value;
                        return date.ToIsoString();
                    }
                    if (attrib.Value is IConvertible) {
                        return Convert.ToString(attrib.Value, CultureInfo.InvariantCulture);
                    }
                    return attrib.Value.ToString();
                }

                throw new InvalidOperationException(string.Format("Invalid Attribute Token {0} for Asset Type {1}", _attributeToken, oid.AssetType.Token));
            }
            return "-";
        }
        #endregion

    }
}
