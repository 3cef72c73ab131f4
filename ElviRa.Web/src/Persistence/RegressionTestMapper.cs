/*
 * Maps regression test records between the store and the RegressionTest model. FindById runs one
 * query for six attributes and copies them into a new model. Save either creates a new asset or
 * builds an update, then stores the saver's momentless token on the entity. Update reads the
 * stored record first and sets only the fields whose values differ, so every update costs an extra
 * retrieval.
 */
using System;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Retrieval;
using ElviRa.Web.Models;

namespace ElviRa.Web.Persistence{
    public class RegressionTestMapper : IMapper<RegressionTest>
    {
		private readonly IAssetSaver _services;
		private readonly IMetaModel _meta;
		private readonly IRetrieveData _retriever;
        /// <summary>
        /// Created in the constructor from the same meta model, so token parsing follows that
        /// model.
        /// </summary>
        private readonly OidBuilder _oidBuilder; 

		public RegressionTestMapper(IAssetSaver services, IMetaModel meta, IRetrieveData retriever) {
            _services = services;
			_meta = meta;
			_retriever = retriever;
			_oidBuilder = new OidBuilder(meta);
        }

        public RegressionTest FindById(string oidToken) {
			return Read(oidToken);
        }

        private RegressionTest Read(string oidToken) {
			Oid oid = _oidBuilder.BuildOidWith(oidToken);
            
			var query = new Query2(oid){
                    Selection = new AttributeSelection("Number,Name,Description,Reference,IsInactive,IsDeleted", oid.AssetType)
            };
            // The query is keyed by a single Oid, so one asset is taken from the result.
            Asset regressionTest = _retriever.Retrieve(query).GetOnlyAsset();
		    // Text fields go through ToString, while IsInactive and IsDeleted are cast straight to
		    // Boolean, so those two attributes must come back as bool values. IsInactive becomes
		    // IsClosed.
		    var result = new RegressionTest{
			    OidToken = regressionTest.Oid.Token, 
			    Name = regressionTest.GetAttributeValue("Name").ToString(), 
			    Number = regressionTest.GetAttributeValue("Number").ToString(), 
			    Reference = regressionTest.GetAttributeValue("Reference").ToString(), 
			    Description = regressionTest.GetAttributeValue("Description").ToString(),
			    IsClosed = (Boolean) regressionTest.GetAttributeValue("IsInactive"),
			    IsDeleted = (Boolean) regressionTest.GetAttributeValue("IsDeleted")
		    };
		    return result;
        }

        public void Save(RegressionTest entity) {
			// A null token creates a new test; anything else builds an update from the changed
			// fields only.
			var asset = entity.OidToken == null ? Create(entity) : Update(entity);
			// A new entity gets its token here, and an existing one has its token replaced by the
			// momentless form of the returned Oid.
			entity.OidToken = _services.Save(asset).Momentless.Token;
        }

        public void Delete(string oid) {
            throw new NotImplementedException();
        }

        public RegressionTest New(string oid) {
			throw new NotImplementedException();
        }

		/// <summary>
		/// Only Name, Description and Reference are compared. An update with no changes sends an
		/// asset that has no attributes set.
		/// </summary>
		private Asset Update(RegressionTest entity) {
			Asset update = new StandardAsset(_oidBuilder.BuildOidWith(entity.OidToken));

			// Comparing against the stored record means an update needs an existing record for the
			// token. Number, IsClosed and IsDeleted are read but never written back.
			RegressionTest original = Read(entity.OidToken);
			
		    if (original.Name != entity.Name) {
			    update.SetAttributeValue("Name", entity.Name);
		    }
		    if (original.Description != entity.Description) {
		        update.SetAttributeValue("Description", entity.Description);
		    }
		    // Reference is the only compared field that is cleared through DBNullOption. For
		    // example, an original "R1" with a new null value sets Reference to DB.Null, while a
		    // null Name or Description is passed as plain null.
		    if (original.Reference != entity.Reference) {
		        update.SetAttributeValue(
		            "Reference",
		            DBNullOption(entity.Reference)
		            );
		    }

		    return update;
		}

		private Asset Create(RegressionTest entity) {
			IAssetType source = _meta.GetAssetType("RegressionTest");
			var result = new StandardAsset(source);
			// Number, IsInactive and IsDeleted are not set here; only the same three fields that
			// Update compares are written.
			result.SetAttributeValue("Name", entity.Name);
			result.SetAttributeValue("Description", entity.Description);
			result.SetAttributeValue(
					"Reference",
					DBNullOption(entity.Reference));
			return result;
		}

		/// <summary>
		/// Null is written as DB.Null so the stored value is cleared.
		/// </summary>
		private object DBNullOption(object value) {
			return value ?? DB.Null;
		}

    }
}
