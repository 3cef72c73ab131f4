/*
 * Builds one asset of the named type from a JSON attribute object and saves it. Scalar properties
 * are set, or appended for multivalue attributes. Array properties must hold only strings, and
 * each string is appended as a value. Relation values become an Oid, or a Moniker by name when Oid
 * parsing fails. A context-oid property makes the services supply the asset under that Oid instead
 * of constructing a StandardAsset. Save is called once, after every attribute value has been
 * applied.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using ElviRa.AssetRepository.Helpers;
using ElviRa.Meta;

namespace ElviRa.AssetRepository.Bulk
{
    /// <summary>
    /// This class takes a JObject containing the application/json attributes, given to us via a Web request, and
    /// creates a corresponding ElviRa asset, then sets all of the scalar and array attribute values.
    /// </summary>
    internal static class CreateAssetsFromAttributes
    {
        /// <summary>
        /// Matching is exact and case-sensitive. Only the first property with the name counts, and
        /// null means the name is absent.
        /// </summary>
        private static string GetPropertyValueOrNull(IEnumerable<JProperty> properties, string propertyName)
        {
            return properties.Where(prop => prop.Name == propertyName).Select(prop => prop.Value.ToString()).FirstOrDefault();
        }

        public static Oid Create(string assetTypeName, object attributes, IMetaModel metaModel, IServices services, string changeComment)
        {
            var assetType = metaModel.GetAssetType(assetTypeName);

            var parentAttributesList = JsonHelper.GetScalarProperties(attributes);

            Asset parentAsset;
            // A missing context oid gives a fresh StandardAsset, while a present one asks the
            // services for a new asset bound to that Oid.
            var parentContextOid = GetPropertyValueOrNull(parentAttributesList, AssetRepositoryConstants.ContextOid);
            if (parentContextOid == null)
            {
                parentAsset = new StandardAsset(assetType);
            }
            else
            {
                var assetOid = Oid.FromToken(parentContextOid, metaModel);
                parentAsset = services.GetNewAsset(assetType, assetOid);
            }

            // Scalars go before arrays, so a multivalue attribute given both ways gets the scalar
            // value first. The AssetTypeName and ContextOid keys are skipped inside, so the
            // context oid is never written as an attribute.
            SetScalarAttributeValues(parentAttributesList, parentAsset);
            ProcessArrayAttributes(parentAsset, attributes, services);
                
            // Both attribute passes run before this call, so an exception in either leaves the
            // asset unsaved.
            services.Save(parentAsset, changeComment);

            // The Momentless form of the Oid is read after Save.
            return parentAsset.Oid.Momentless;
        }

        /// <summary>
        /// Each array property names an attribute of the parent asset. With ["a","b"],
        /// ValueFromObject converts each item and both values are appended in order.
        /// </summary>
        private static void ProcessArrayAttributes(Asset parentAsset, object attributes, IAssetSaver services)
        {
            var childAssetProperties = JsonHelper.GetArrayProperties(attributes);
            foreach (var arrayProperty in childAssetProperties)
            {
                string childAssetListName = arrayProperty.Name;

                foreach (dynamic item in arrayProperty.Value)
                {
                    // The JValue test rejects objects and nested arrays. The string test then
                    // rejects numbers, booleans and JSON nulls, which all reach the throw below.
                    if (item as JValue != null && item.Value is string)
                    {
                        // Attribute is not an asset.
                        var attributeDefinition = parentAsset.AssetType.GetAttributeDefinition(childAssetListName);
                        var childAssetValue = ValueFromObject(attributeDefinition, (string) item);
                        parentAsset.AddAttributeValue(attributeDefinition, childAssetValue);
                    }
                    else
                    {
                        throw new System.InvalidOperationException(string.Format("Unable to process item of type {0}", item.GetType()));
                    }

                    
                }
            }
        }

      
        /// <summary>
        /// Properties are applied in the order given, so a repeated single-valued attribute keeps
        /// the last value.
        /// </summary>
        private static void SetScalarAttributeValues(IEnumerable<JProperty> properties, Asset asset)
        {
            foreach (var prop in properties)
            {
                SetScalarAttributeValue(prop, asset);
            }
        }

        private static void SetScalarAttributeValue(JProperty prop, Asset asset)
        {
            string attributeName = prop.Name;

            // These two keys steer asset creation in Create and are not attributes.
            if (attributeName == AssetRepositoryConstants.AssetTypeName)
                return;

            if (attributeName == AssetRepositoryConstants.ContextOid)
                return;

            var attributeDefinition = asset.AssetType.GetAttributeDefinition(attributeName);
            var value = ValueFromObject(attributeDefinition, prop.Value);

            // Multivalue attributes accumulate values, while single-valued ones are overwritten.
            if (attributeDefinition.IsMultivalue)
            {
                asset.AddAttributeValue(attributeDefinition, value);
            }
            else
            {
                asset.SetAttributeValue(attributeDefinition, value);
            }
        }

        /// <summary>
        /// Non-relation attributes receive the raw text unchanged. Relation text is first coerced
        /// to an Oid, and when that raises OidException it is read as a name of RelatedAssetType.
        /// Any other exception propagates.
        /// </summary>
        private static object ValueFromObject(IAttributeDefinition attribDef, object rawValue)
        {
            if (attribDef.AttributeType != AttributeType.Relation)
            {
                return rawValue.ToString();
            }

            try
            {
                return attribDef.Coerce(rawValue.ToString()); // It coerces to an Oid.
            }
            catch (OidException)
            {
                // Otherwise, it must be a Moniker.
                return Moniker.FromName(attribDef.RelatedAssetType, rawValue.ToString());
            }
        }
    }
}
