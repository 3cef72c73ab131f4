/*
 * Creates mappings for DTO types and attaches their declared attribute and relation properties as
 * automatic Map calls, or builds valid-values mappings for the asset type that a relation points
 * to.
 */
using System;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;

namespace ElviRa.Retrieval {
	public class MappingBuilder : IMappingBuilder {
		private readonly IRetrieveData _retriever;
		private readonly IMetaModel _meta;
		public MappingBuilder(IRetrieveData retriever, IMetaModel meta) {
			_retriever = retriever;
			_meta = meta;
		}

		public IMapping<T> For<T>() where T : new() {
			return For<T>(null);
		}

		public IMapping<T> For<T>(string assetTypeToken) where T : new() {
			// A null token falls back to the asset type declared for T.
			if(assetTypeToken == null) {
				assetTypeToken = AutoMapHelper<T>.AssetTypeToken;
			}

			// Each item is a fresh T stamped with its Oid and, when the Oid carries an asset type,
			// with that type's token.
			Func<Oid, T> create = oid => {
				var t = new T();
				AutoMapHelper<T>.AssignOid(t, oid);
				if(oid.AssetType != null) {
					AutoMapHelper<T>.AssignAssetType(t, oid.AssetType.Token);
				}
				return t;
			};

			var mapping = new Mapping<T>(assetTypeToken, _retriever, _meta, create);
			PerformAutoMaps(mapping);
			return mapping;
		}

		public IMapping<T> ValidValuesFor<T, D>(string relationToken, D dto, Func<Oid, T> getNew) {
			var relation = _meta.GetAttributeDefinition(relationToken);
			var relativeType = relation.RelatedAssetType;
			// No auto maps are added here, so only the caller's own Map calls fill in the items.
			return new Mapping<T>(relativeType.Token, _retriever, _meta, getNew).ValidValuesFor<D>(relationToken, dto);
		}

		private void PerformAutoMaps<T>(IMapping<T> mapping) {
			foreach(var assigner in AutoMapHelper<T>.AttributeProperties.Values) {
				try {
					mapping.Map(assigner.AttributeName, assigner.Set);
				} catch(Exception ex) {
					// Wraps the failure with the property name and keeps the original error as the
					// inner exception.
					throw new Exception("Cannot map property " + assigner.PropertyName, ex);
				}
			}
			foreach(var relation in AutoMapHelper<T>.RelationProperties.Values) {
				try {
					// Copies the loop variable so each lambda keeps its own relation; the builder
					// itself is passed on to Set.
					var closedRelation = relation;
					mapping.Map(relation.AttributeName, (t, a) => closedRelation.Set(t, a, this));
				} catch(Exception ex) {
					throw new Exception("Cannot map relation " + relation.PropertyName, ex);
				}
			}
		}


		public IMapping<T> ValidValuesFor<T>(string relationToken, string relativeToOid, Func<Oid, T> getNew) {
			var relation = _meta.GetAttributeDefinition(relationToken);
			var relativeType = relation.RelatedAssetType;
			return new Mapping<T>(relativeType.Token, _retriever, _meta, getNew).ValidValuesFor(relationToken, relativeToOid);
		}
	}
}
