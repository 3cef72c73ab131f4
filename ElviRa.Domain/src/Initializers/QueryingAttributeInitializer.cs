/*
 * Collects attribute assignments for a target asset and applies them in one pass. Copy and Set
 * only record entries. Execute then issues a single query on the source asset that selects every
 * attribute a Copy named, and writes each recorded value onto the target in the order it was
 * added.
 */
using System.Collections.Generic;
using ElviRa.Meta;
namespace ElviRa.Domain.Initializers {
	internal class QueryingAttributeInitializer {
		private readonly Oid _sourceOid;
		private readonly Asset _targetAsset;
		private readonly IServices _svc;
		/// <summary>
		/// Pending assignments: an entry's Value is either a source attribute definition to be
		/// read, or a literal value to write as is.
		/// </summary>
		private readonly IList<AttributeValue> _toInit = new List<AttributeValue>();
		private struct AttributeValue {
			public readonly IAttributeDefinition AttributeDefinition;
			public readonly object Value;
			public AttributeValue(IAttributeDefinition attributeDefinition, object value) {
				AttributeDefinition = attributeDefinition;
				Value = value;
			}
		}
		public QueryingAttributeInitializer(Oid sourceOid, Asset targetAsset, IServices svc) {
			_sourceOid = sourceOid;
			_targetAsset = targetAsset;
			_svc = svc;
		}
		///<summary>
		///Accepts attribute token names, can be with asset token prefixes
		///</summary>
		public void Copy(string fromAttributeName, string toAttributeName) {
			var toInit = _targetAsset.AssetType.GetAttributeDefinition(toAttributeName);
			var source = _sourceOid.AssetType.GetAttributeDefinition(fromAttributeName);
			_toInit.Add(new AttributeValue(toInit, source));
		}
		///<summary>
		///Accepts attribute token name, can be with asset token prefix
		///</summary>
		public void Set(string toAttributeName, object value) {
			var toInit = _targetAsset.AssetType.GetAttributeDefinition(toAttributeName);
			_toInit.Add(new AttributeValue(toInit, value));
		}
		public bool Execute() {
			var query = new Query2(_sourceOid);
			foreach (var attr in _toInit) {
				// Any value that is an attribute definition is treated as a copy, including one
				// handed to Set.
				if (attr.Value is IAttributeDefinition) {
					query.Selection.Add((IAttributeDefinition)attr.Value);
				}
			}
			var result = _svc.Retrieve(query).Assets;
			// A source that cannot be retrieved returns false before anything is written to the
			// target.
			if (result.Count == 0) {
				return false;
			}
			var source = result[0];
			foreach (var attr in _toInit) {
				var value = attr.Value;
				if (value is IAttributeDefinition) {
					value = source.GetAttributeValue((IAttributeDefinition)value);
				}
				// Required target attributes are never assigned null or DB.Null, so an empty
				// source value leaves whatever the target already holds.
				if (attr.AttributeDefinition.IsRequired && value == DB.Null) {
					continue;
				}
				if (attr.AttributeDefinition.IsRequired && value == null) {
					continue;
				}
				// Multivalue targets gain the value alongside their existing ones, while
				// single-value targets are overwritten.
				if (attr.AttributeDefinition.IsMultivalue) {
					_targetAsset.AddAttributeValue(attr.AttributeDefinition, value);
				} else {
					_targetAsset.SetAttributeValue(attr.AttributeDefinition, value);
				}
			}
			return true;
		}
	}
}
