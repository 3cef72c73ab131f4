using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace ElviRa.AssetRepository
{
    /// <summary>
    /// A single asset as the repository hands it out or takes it in: its type name, its oid token
    /// once saved, and its attribute values by name. Relations are lists of oid tokens (or
    /// monikers), which is how Create reads array attributes.
    /// </summary>
    public class AssetBase : IAssetBase
    {
        private readonly Dictionary<string, object> _attributes = new Dictionary<string, object>();

        /// <summary>
        /// Attributes may be null, a JObject, a dictionary or any object whose properties name the
        /// attributes.
        /// </summary>
        public AssetBase(string assetTypeName, object attributes)
        {
            AssetTypeName = assetTypeName;
            if (attributes != null)
            {
                var json = attributes as JObject ?? JObject.FromObject(attributes);
                foreach (var property in json.Properties())
                {
                    _attributes[property.Name] = property.Value;
                }
            }
        }

        public AssetBase(string assetTypeName, string oidToken)
        {
            AssetTypeName = assetTypeName;
            OidToken = oidToken;
        }

        public string OidToken { get; set; }

        public string AssetTypeName { get; private set; }

        public object Attributes
        {
            get { return _attributes; }
        }

        /// <summary>
        /// A name never set reads as null.
        /// </summary>
        public object this[string attributeName]
        {
            get
            {
                object value;
                return _attributes.TryGetValue(attributeName, out value) ? value : null;
            }
            set { _attributes[attributeName] = value; }
        }

        public void AddRelatedAsset(string relationName, IAssetBase asset)
        {
            AddRelatedAssetByReference(relationName, asset.OidToken);
        }

        public void AddRelatedAssetByReference(string relationName, string oidTokenOrMoniker)
        {
            object existing;
            var references = _attributes.TryGetValue(relationName, out existing) ? existing as List<string> : null;
            if (references == null)
            {
                references = new List<string>();
                _attributes[relationName] = references;
            }
            references.Add(oidTokenOrMoniker);
        }
    }
}
