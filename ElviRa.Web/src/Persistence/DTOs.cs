/*
 * Base type for persisted objects that carry an oid token, an asset type token and a dictionary of
 * custom string fields. The asset type comes from AssetType, else an AssetTypeAttribute on the
 * class, else the class name. GetWriteableDefintions reads writeable mapped properties by
 * reflection, and Save and SaveInBatch pass ToStandardAsset's result to a resolved IAssetSaver or
 * to a given batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;
using Newtonsoft.Json;

namespace ElviRa.Web.Persistence {
    public abstract partial class DTO {
		[ElviRa.Retrieval.Oid]
		[JsonProperty("OidToken")]
		public virtual string OidToken { get; set; }
        
        [AssetTypeToken]
		[JsonProperty("AssetType")]
        public string AssetType { get; set; }
		
		private readonly Dictionary<string, string> _custom = new Dictionary<string, string>();
		public IDictionary<string, string> Custom {
			get { return _custom; }
		}
		
		/// <summary>
		/// Inherited attributes count: Team yields "Team", while a class with no attribute, such as
		/// ListValue, yields "ListValue".
		/// </summary>
		public string GetAssetToken() {
			var attribute = GetType().GetCustomAttribute<AssetTypeAttribute>(true);

			if (attribute != null)
				return attribute.AssetTypeToken;
			
			return GetType().Name;
		}
		
		public IAssetType GetAssetType() {
			// An explicit AssetType, including one read from JSON, wins; the class-derived token
			// is used only when it is null.
			return Helper.ToAssetType(AssetType ?? GetAssetToken());
		}
		
		private static bool IsNotOidNull(Oid oid) {
			return !oid.IsNull;
		}
		
		private bool IsTrackingDirty() {
			return GetType().GetCustomAttribute<TrackDirtyOnClientAttribute>(true) != null;
			
		}

		private IEnumerable<string> GetPostedFormNames()
		{
			var attribute = GetType().GetCustomAttribute<TrackDirtyOnClientAttribute>(true);

			if (attribute != null)
				return attribute.AllFormKeys;

			return null;
		}

		public class WriteableDefinitions
		{
			public System.Reflection.PropertyInfo Property { get; set; }
			public object Value { get; set; }
			public AttributeDefinitionAttribute AttributeDefinition { get; set; }
		}

		public IDictionary<IAttributeDefinition, object> GetWriteableDefintions() {
            return GetWriteableDefintions(null);
		}

        public IDictionary<IAttributeDefinition, object> GetWriteableDefintions(IEnumerable<string> propertyNameFilter) {
            // With TrackDirtyOnClientAttribute on the class, null values are kept so cleared
            // fields are written as well; otherwise properties holding null are dropped.
            var saveNulls = IsTrackingDirty();
            var assetType = GetAssetType();

            // A null filter keeps every property and the filter match ignores case; each key is
            // the definition named by the attribute's first AttributeName or else the property
            // name, so two properties resolving to one definition make ToDictionary throw.
            return GetType()
                .GetProperties()
                .Where(prop => propertyNameFilter == null || propertyNameFilter.Contains(prop.Name, StringComparer.OrdinalIgnoreCase))
                .Select(prop => new WriteableDefinitions { 
                                            Property = prop, 
                                            Value = prop.GetValue(this, null), 
                                            AttributeDefinition = prop.GetCustomAttribute<AttributeDefinitionAttribute>(false) })
                .Where(item => item.AttributeDefinition != null && item.AttributeDefinition.IsWriteable)
                .Where(item => (item.Value != null) || saveNulls)
                .ToDictionary(item => assetType.GetAttributeDefinition(item.AttributeDefinition.AttributeName.FirstOrDefault() ?? item.Property.Name),
                              item => item.Value);
        }
		
		public Oid Save() {
			// The saver is resolved from the service locator on every call.
			var saver = ElviRa.ServiceLocator.Locator.Resolve<IAssetSaver>();
			
			var result = saver.Save(ToStandardAsset());
			
			return result;
		}
		
		public void SaveInBatch(ElviRa.Services.IBatchSave batch) {
			batch.SaveAsset(ToStandardAsset());

		}
    }
}
