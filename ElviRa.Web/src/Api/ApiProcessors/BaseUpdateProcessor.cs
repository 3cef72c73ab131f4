/*
 * Turns an XML update request into a flat sequence of set, add and remove operations, then applies
 * each one to an asset. Each of the four static iterator methods selects a different shape of
 * child element under the given navigator: single-value attributes and single relations marked
 * act='set', and multi-value attributes and multi-relations whose Value or Asset children carry
 * act='add' or act='remove'. The methods yield UpdateOperation values lazily, so the XPath work
 * runs only as the caller enumerates. UpdateOperation.Apply looks up the attribute definition by
 * name on the asset's type and dispatches on the operator.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;

namespace ElviRa.Web.Api.ApiProcessors {
	public class BaseUpdateProcessor : BaseApiProcessor {
		#region details

		protected static IEnumerable<UpdateOperation> UpdateSingleValueAttributes(XPathNavigator nav) {
			var iter = nav.Select("Attribute[@act='set']");
			while (iter.MoveNext()) {
				var node = iter.Current;
				// An element without a name attribute yields an empty attribute name, not null.
				var attname = node.GetAttribute("name", String.Empty);
				// Value is the concatenated text of the element and all its descendants, so any
				// nested markup is flattened into one string.
				var value = node.Value;
				yield return new UpdateOperation {
					Operator = UpdateOperator.set,
					AttributeName = attname,
					Value = value
				};
			}
		}

		protected static IEnumerable<UpdateOperation> UpdateSingleRelations(XPathNavigator nav) {
			var iter = nav.Select("Relation[@act='set']");
			while (iter.MoveNext()) {
				var node = iter.Current;
				var attname = node.GetAttribute("name", String.Empty);
				string value;
				// A Relation with no child element sets the relation to Oid.Null.Token. Otherwise
				// node is moved in place onto its first child element, and that element's idref is
				// used.
				if (!MoveToChildElement(node)) {
					value = Oid.Null.Token;
				} else {
					value = node.GetAttribute("idref",String.Empty);
				}
				yield return new UpdateOperation {
					Operator = UpdateOperator.set,
					AttributeName = attname,
					Value = value
				};
			}
		}

		protected static IEnumerable<UpdateOperation> UpdateMultiRelations(XPathNavigator nav) {
			// A relation is picked once if any of its Asset children has act add or remove. All
			// its adds are yielded before all its removes, whatever their document order: children
			// remove A then add B yield add B, then remove A.
			var iter = nav.Select("Relation[Asset/@act='add' or Asset/@act='remove']");
			while (iter.MoveNext()) {
				var attnav = iter.Current;
				var attname = attnav.GetAttribute("name", String.Empty);
				var valueiter = attnav.Select("Asset[@act='add']");
				while (valueiter.MoveNext()) {
					var node = valueiter.Current;
					var value = node.GetAttribute("idref", String.Empty);
					yield return new UpdateOperation {
						Operator = UpdateOperator.add,
						AttributeName = attname,
						Value = value
					};
				}
				valueiter = attnav.Select("Asset[@act='remove']");
				while (valueiter.MoveNext()) {
					var node = valueiter.Current;
					var value = node.GetAttribute("idref", String.Empty);
					yield return new UpdateOperation {
						Operator = UpdateOperator.remove,
						AttributeName = attname,
						Value = value
					};
				}
			}
		}

		protected static IEnumerable<UpdateOperation> UpdateMulitValueAttributes(XPathNavigator nav) {
			// Same ordering as the relation case: for each matching Attribute, every Value marked
			// add is yielded before any Value marked remove.
			var iter = nav.Select("Attribute[Value/@act='add' or Value/@act='remove']");
			while (iter.MoveNext()) {
				var attnav = iter.Current;
				var attname = attnav.GetAttribute("name", String.Empty);
				var valueiter = attnav.Select("Value[@act='add']");
				while (valueiter.MoveNext()) {
					var node = valueiter.Current;
					var value = node.Value;
					yield return new UpdateOperation {
						Operator = UpdateOperator.add,
						AttributeName = attname,
						Value = value
					};
				}
				valueiter = attnav.Select("Value[@act='remove']");
				while (valueiter.MoveNext()) {
					var node = valueiter.Current;
					var value = node.Value;
					yield return new UpdateOperation {
						Operator = UpdateOperator.remove,
						AttributeName = attname,
						Value = value
					};
				}
			}
		}

		/// <summary>
		/// Moves nav in place to its first child that is an element, skipping text, comment and
		/// whitespace nodes. Returns false if there are no children, leaving nav where it was. It
		/// also returns false if no child is an element, leaving nav on the last child examined.
		/// </summary>
		protected static bool MoveToChildElement(XPathNavigator nav) {
			if (!nav.MoveToFirstChild()) 
				return false;
			do {
				if (nav.NodeType == XPathNodeType.Element)
					return true;
			} while (nav.MoveToNext());
			return false;
		}

		#endregion

		#region datatypes

		/// <summary>
		/// Apply handles exactly these three values. Any other value, such as one cast from an
		/// integer, makes it throw ArgumentOutOfRangeException.
		/// </summary>
		protected enum UpdateOperator { set, add, remove } ;

		protected struct UpdateOperation {
			public string AttributeName { get; set; }
			public UpdateOperator Operator { get; set; }
			/// <summary>
			/// Every producer in this class stores a string here: element text for attributes, and
			/// an idref or Oid.Null.Token for relations.
			/// </summary>
			public object Value { get; set; }

			/// <summary>
			/// Resolves the attribute definition by name on each call, then passes Value unchanged
			/// to the matching asset method.
			/// </summary>
			public void Apply(Asset asset) {
				var attdef = asset.AssetType.GetAttributeDefinition(AttributeName);
				switch (Operator) {
					case UpdateOperator.set:
						asset.SetAttributeValue(attdef, Value);
						break;
					case UpdateOperator.add:
						asset.AddAttributeValue(attdef, Value);
						break;
					case UpdateOperator.remove:
						asset.RemoveAttributeValue(attdef, Value);
						break;
					default:
						throw new ArgumentOutOfRangeException("Operator", Operator, "Unknown update operator");
				}
			}
		}

		#endregion
	}
}
