using System;
using System.Collections.Generic;
using System.Linq;

using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Persistence {
	
	/// <summary>
	/// The Base Class for all Mappers, this implements the base workflow.
	/// </summary>
	/// <typeparam name="T">The type of model that this mapper maps the data to.</typeparam>
	public abstract class DataMapper<T> : IMapper<T> where T : DTO {
		protected readonly IServices _services;
		protected readonly IMetaModel _meta;
		private readonly IOidBuilder _oidBuilder;
		protected readonly IRetrieveData _retriever;
	
		protected DataMapper(IServices services, IMetaModel meta, IOidBuilder oidBuilder, IRetrieveData retriever) {
			_services = services;
			_meta = meta;
			_oidBuilder = oidBuilder;
			_retriever = retriever;
		}

        /// <summary>
        /// Reads the mapped fields first and then fills Custom, so every subclass Read must return
        /// a non-null entity.
        /// </summary>
        public virtual T FindById(string oidToken) {
			var entity = Read(oidToken);
			
			ReadCustom(oidToken, entity.Custom);
			
			return entity;
		}

        protected abstract T Read(string oidToken);
		
		/// <summary>
		/// Values are stored as strings. Multi-value lists are joined with ",", and reference lists
		/// become "oids/names", for example "A:1,A:2/Foo,Bar". A single relation that points to
		/// nothing becomes an empty string.
		/// </summary>
		private void ReadCustom(string oidToken, IDictionary<string, string> customs) {
			var oid = _oidBuilder.BuildOidWith(oidToken);

			var attributes = GetCustomAttributes(oid.AssetType);
			// When the type has no custom attributes, the extra retrieval is skipped and Custom
			// stays empty.
			if (attributes.IsEmpty())
				return;
			var query = QueryForAttributesOnAsset(oid, attributes);
			var fullAsset = query;
			foreach (var attribute in attributes) {
				if (attribute.IsCustom) {
					var name = attribute.Token;

					if (attribute.IsMultivalue) {

                                var list = fullAsset.GetAttributeValues(attribute);

                                    // An ordered list would need no "Name", since that is what the list
                                    // is; but no AttributeType is an ordered list, so this never runs.
                                    if (false) {
                                        // Add throws on a duplicate token, so attribute tokens
                                        // must be unique within a type.
                                        customs.Add(name,
                                            list.Join(","));
                                    }
                                    else {
                                        // if its not a dropdownlist, then we need it's name, this is
                                        // primarily for reference and relation (requesting the 
                                        // multi-reference that points to ListTypeA, you will need
                                        // the 'Name' and the 'Oid', where the custom list type 
                                        // the Oid is the Name.
                                        var fieldList = fullAsset.GetAttributeValues(attribute.DisplayByAttribute);
                                        customs.Add(
                                            name,
                                            list.Join(",") +
                                            "/" +
                                            fieldList.Join(",")
                                            );
                                    }
                    
                            }
                    else {
							
							var value = fullAsset.GetAttributeValue(attribute).ToString();
							
							if (attribute.AttributeType == AttributeType.Relation && value == Oid.Null.Token) {
								value = string.Empty;
							}

							//BaseAsset "parents"
                            if (attribute.DisplayByAttribute != null &&
                                attribute.DisplayByAttribute != attribute) {
                                value = value + "/" +
                                        fullAsset.GetAttributeValue(attribute.DisplayByAttribute);
                            }
							customs.Add(name, value);
					}
				}
			}
		}

		private Asset QueryForAttributesOnAsset(Oid oid, IEnumerable<IAttributeDefinition> attributes) {
			// Deleted assets are included so custom fields can still be read for records that were
			// removed.
			var query = new Query2(oid){
				Selection = new AttributeSelection(attributes),
				ConsiderDeleted = true
			};
			var result = _retriever.Retrieve(query);

			return result.GetOnlyAsset();
		}
		
		private static IEnumerable<IAttributeDefinition> GetCustomAttributes(IAssetType assetType) {
			return Helper.GetCustomAttributes(assetType);
		}
    	
		/// <summary>
		/// A null OidToken creates a new record; anything else updates. After saving, the token is
		/// replaced by the momentless token, which drops any moment part.
		/// </summary>
		public virtual void Save(T entity) {
			string token;
			Asset asset;
		    if (entity.OidToken == null) {
				asset = Create(entity);
				asset = CreateCustom(entity, asset);
			} else {
				asset = Update(entity);
				asset = UpdateCustom(entity, asset);
			}
        	
			token = _services.Save(asset).Momentless.Token;
			
			entity.OidToken = token;
		}
		
		protected abstract Asset Update(T entity);
		protected abstract Asset Create(T entity);

		private Asset CreateCustom(T entity, Asset asset) {
			var source = _meta.GetAssetType(entity.GetAssetToken());
			
			foreach (var custom in entity.Custom) {
				var ad = _meta.GetAttributeDefinition(custom.Key);
				if (ad.IsReadOnly == false) {
					asset.SetAttributeValue(source.GetAttributeDefinition(ad.Name), custom.Value);
				}
			}
			
			return asset;
		}

		/// <summary>
		/// Reloads the stored record to compare values, so only custom fields that changed and are
		/// writable get set. Single throws if a key is missing from the stored record.
		/// </summary>
		protected Asset UpdateCustom(T entity, Asset asset) {
			var original = FindById(entity.OidToken);
			
			foreach (var newEntityField in entity.Custom) {
				var originalEntryValue = original.Custom.Single(f => f.Key == newEntityField.Key);

				// If the original value does not equal the new value change it!
				if (originalEntryValue.Value != newEntityField.Value) {

					// look up the attribute definition because we need to 
					// set the attribute values on things, as opposed to just passing
					// a username.
					var ad = _meta.GetAttributeDefinition(originalEntryValue.Key);

					// make sure that it's not a computed field which cannot be set
					// and should probably not be persisted to this service model.
					if (ad.IsReadOnly == false) {
						asset.SetAttributeValue(ad, newEntityField.Value);
					}
				}
			}
		
			return asset;
		}
		
		public abstract void Delete(string oid);
		public abstract T New(string oid);
	}
}
